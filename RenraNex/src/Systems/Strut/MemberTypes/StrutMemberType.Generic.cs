/*
 * Describes a generic strut member type: section dimensions, lips, wall thickness and radii, plus
 * a StrutType that drives the punched status, the web vertical adjustment and the end setback.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Serialization;
using RenraNex.Operations;

namespace RenraNex.Systems.Strut.MemberTypes
{
    public enum StrutType
    {
        SlottedChannel,
        PunchedChannel,
        C_ShapeStrut,
        Other
    }

    /// <summary>
    /// A member type with a square/rectangular profile.
    /// </summary>
    public sealed class StrutMemberType : GenericMemberType, Members.IConnectableMemberType
    {
        /// <summary>
        /// Defaults to SlottedChannel, the first enum value, so IsPunched is false and
        /// WebVerticalAdjustment and EndSetback are 0 until Type is set. For C_ShapeStrut with
        /// Height 2.4375, WebVerticalAdjustment is (2.4375 - 1.625) / 2 = 0.40625 and EndSetback is
        /// 0.9375.
        /// </summary>
        public StrutType Type {get; set;}
        public double Width { get; set; }
        public double Height { get; set; }

        public double LipWidth { get; set; }
        public double LipReturn { get; set; }

        /// <summary>
        /// True only for PunchedChannel.
        /// </summary>
        public bool IsPunched => Type == StrutType.PunchedChannel;

        /// <inheritdoc/>
        public double WebVerticalAdjustment => Type == StrutType.C_ShapeStrut ? (Height - 1.625) / 2 : 0;

        /// <inheritdoc/>
        public double EndSetback => Type == StrutType.C_ShapeStrut ? 0.9375 : 0;

        public double Thickness { get; set; }
        /// <summary>
        /// The sized constructor does not set this, so it stays 0 unless assigned.
        /// </summary>
        public double InsideRadius { get; set; }
        public double OutsideRadius { get; set; }

        #region Construction

        /// <summary>
        /// Parameterless constructor for JSON deserialization, which then fills in the properties.
        /// </summary>
        [JsonConstructor]
        public StrutMemberType()
        {

        }

        /// <summary>
        /// Type and the lip sizes are not set here and keep their defaults.
        /// </summary>
        public StrutMemberType(double width, double height, double thickness, double outsideRadius = 0.25) : base(width, height)
        {
            Thickness = thickness;
            OutsideRadius = outsideRadius;
            // Uses the same bottom-based rectangle as the HSS type: Domain.Centered(width) across
            // and 0 to height upward.
            Profile = new Rectangle(
                Domain.Centered(width),
                new Domain(0, height)
            );
        }

        #endregion

        #region Methods

        protected override WeightPerLength CalculateWeight()
        {
            return Members.MemberTypeHelpers.CalculateWeight(this);
        }

        public override void Scale(double factor)
        {
            // Thickness, both radii and both lip sizes are scaled before the base scaling. The
            // Type-based values, such as EndSetback, are constants and do not change with scale.
            Thickness *= factor;
            OutsideRadius *= factor;
            InsideRadius *= factor;
            LipReturn *= factor;
            LipWidth *= factor;
            base.Scale(factor);
        }

        #endregion
    }
}

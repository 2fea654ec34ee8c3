/*
 * Describes a rectangular hollow section member type: its profile rectangle, wall thickness and
 * corner radii, all of which it scales together with the base type.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using RenraNex.Members;
using System.Text.Json.Serialization;

namespace RenraNex.Systems.HSS.MemberTypes
{
    /// <summary>
    /// A member type with a rectangular profile.
    /// </summary>
    public class HssMemberType : MemberType, IHasMaterialThickness
    {
        public double MaterialThickness { get; set; }
        public double OutsideRadius { get; set; }
        /// <summary>
        /// The sized constructor does not set this, so it stays 0 unless assigned.
        /// </summary>
        public double InsideRadius { get; set; }

        #region Construction

        /// <summary>
        /// Parameterless constructor for JSON deserialization, which then fills in the properties.
        /// </summary>
        [JsonConstructor]
        public HssMemberType()
        {

        }


        public HssMemberType(
            double width, double height,
            double thickness,
            double outsideRadius = 0.25
        ) : base(width, height)
        {
            MaterialThickness = thickness;
            OutsideRadius = outsideRadius;

            // The profile spans Domain.Centered(width) across and 0 to height upward. For example,
            // a 4 by 6 section has its base at Y 0 and its top at Y 6.
            Profile = new Rectangle(
                Domain.Centered(width),
                new Domain(0, height)
            );
        }

        #endregion

        #region Methods

        protected override WeightPerLength CalculateWeight()
        {
            return MemberTypeHelpers.CalculateWeight(this);
        }

        /// <inheritdoc/>
        public override void Scale(double factor)
        {
            MaterialThickness *= factor;
            OutsideRadius *= factor;
            InsideRadius *= factor;

            // The radii and thickness are scaled before the base type scales its own data.
            base.Scale(factor);
        }
        #endregion
    }
}

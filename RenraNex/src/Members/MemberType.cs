using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Core.Visualization;
using RenraNex.Assemblies;
using RenraNex.Machines;
using RenraNex.Model;
using RenraNex.Operations;
using RenraNex.Projects;

namespace RenraNex.Members
{
    /// <summary>
    /// Represents a type of structural member that applies to an instance of <see cref="Member"/>.
    /// </summary>
    [Serializable]
    [JsonConverter(typeof(DiscriminatedConverter<MemberType>))]
    public abstract class MemberType : ComponentType<Member, IMemberType>, IMemberType
    {
        /// <summary>
        /// The height of the member.
        /// </summary>
        public double Height { get; set; }
        /// <summary>
        /// The width of the member.
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// The cross-sectional profile of the member.
        /// </summary>
        public virtual ICurve Profile { get; set; }
        /// <summary>
        /// Identifier of the machine used to work the member stock.
        /// </summary>
        public Guid MachineId { get; set; }
        /// <summary>
        /// The machine used to work the member stock.
        /// </summary>
        [JsonIgnore]
        public virtual IMachine Machine
        {
            get
            {
                // The lookup runs against the active project every time the property is read. If
                // the id is not found, the result is null.
                RenraNexProject.ActiveProject.Machines.TryGet(MachineId, out var machine);
                return machine;
            }
        }

        /// <summary>
        /// An optional override for the calculated weight.
        /// </summary>
        public WeightPerLength? WeightOverride { get; set; }

        /// <summary>
        /// The weight per length of the member type.
        /// </summary>
        [JsonIgnore]
        public virtual WeightPerLength Weight => WeightOverride ?? CalculateWeight();

        /// <summary>
        /// Creates a new member type with the specified width and height.
        /// </summary>
        protected MemberType(double width, double height) : base()
        {
            // Every construction gets a new Id and takes the next colour from the global
            // generator, so two calls never share an identity.
            Id = Guid.NewGuid();
            Color = ColorGenerator.GlobalGenerator.Next();
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Creates a new member type.
        /// </summary>
        protected MemberType() : base()
        {
            Id = Guid.NewGuid();
            Color = ColorGenerator.GlobalGenerator.Next();
        }

        /// <inheritdoc cref="IScalable.Scale(double)"/>
        public override void Scale(double factor)
        {
            Width *= factor;
            Height *= factor;
            Profile?.Scale(factor);
            base.Scale(factor);
        }

        /// <summary>
        /// Calculates the weight of the member type.
        /// </summary>
        /// <returns>The calculated weight.</returns>
        protected virtual WeightPerLength CalculateWeight()
        {
            // The base type has no material data and reports zero weight. Derived types override
            // this.
            return WeightPerLength.Zero(WeightUnits.Pounds, LengthUnits.Feet);
        }

        /// <summary>
        /// Gets the plane of the member label.
        /// </summary>
        public virtual Plane GetMemberLabelPlane(Member member)
        {
            var X = member.Axis.DirectionAtParameter(0).Cross(member.Axis.NormalAt(0)).Normalized();
            var reverseX = X.Duplicate();
            var xJustification = XJustification.Right;
            // When X points more than about 120 degrees away from the assembly plane normal (dot
            // product below -0.5), the label is flipped so it reads from the other side.
            if(member.Assembly is IPlanarAssembly assembly && assembly.Plane.Z.Dot(X) < -0.5)
            {
                reverseX = X.Reverse();
                xJustification = XJustification.Left;
            }

            var Y = member.Axis.NormalAt(0) * (1 - (int)member.YJustification) * (Height / 2);
            // Example: Right = 2 and member XJustification = 1 give an offset of one half width
            // along X.
            var width = X * ((int)xJustification - (int)member.XJustification) * (Width / 2);
            var labelPlaneOrigin = member.Axis.Start + Y + width;
            var labelPlaneNormal = member.Axis.NormalAt(0);
            var labelPlaneY = labelPlaneNormal.Cross(reverseX);
            return new Plane(labelPlaneOrigin,  labelPlaneY, labelPlaneNormal);
        }

        /// <summary>
        /// The base type returns a new empty list on every call.
        /// </summary>
        public virtual List<IOperation> GetOperationPrototypes()
        {
            return new List<IOperation>();
        }
    }

    /// <summary>
    /// Helpers for working with member types.
    /// </summary>
    public static class MemberTypeHelpers
    {
        
        /// <summary>
        /// Calculates the steel weight per length from the profile length and the material thickness.
        /// </summary>
        public static WeightPerLength CalculateWeight<T>(T type) where T : IMemberType, IHasMaterialThickness
        {
            // Convert profile length to inches
            var length = LengthUnitHelpers.ConvertLength(type.Profile.Length, type.LengthUnits, LengthUnits.Inches);

            // Convert material thickness to inches
            var thickness = LengthUnitHelpers.ConvertLength(type.MaterialThickness, type.LengthUnits, LengthUnits.Inches);

            // steel weight in pounds per inch
            var mass = length * thickness * 0.284;
            // Example: a profile 6 in long with 0.05 in thickness gives 0.3 sq in x 0.284 = 0.0852
            // lb per inch.
            return new WeightPerLength(mass, WeightUnits.Pounds, LengthUnits.Inches);
        }
    }
}

/*
 * Describes a CRC member's cross-section and material thickness. The width-and-height constructor
 * builds an open channel profile, weight comes from the shared helper, and scaling covers the
 * thickness as well as the base dimensions.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using RenraNex.Members;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Systems.CRC.MemberTypes
{
    public class CrcMemberType : MemberType, IHasMaterialThickness
    {
        /// <summary>
        /// This parameterless constructor, used for JSON, builds no profile.
        /// </summary>
        [JsonConstructor]
        public CrcMemberType() { }

        public CrcMemberType(double width, double height) : base(width, height)
        {
            Profile = CreateProfile();
        }

        public double MaterialThickness { get; set; }

        /// <summary>
        /// Four points form a channel whose base runs along X from -Width/2 to Width/2, with both
        /// sides rising Height along Y and the top left open.
        /// </summary>
        private Curve CreateProfile()
        {
            var offset = Vector3d.WorldX * Width / 2;
            var oppositeOffset = -1 * offset;
            var vector = Vector3d.WorldY * Height;

            return new Polyline(new List<Point3d>(4)
{
    (Point3d)(vector + oppositeOffset),
    (Point3d)oppositeOffset,
    (Point3d)offset,
    (Point3d)(vector + offset)
});
        }

        protected override WeightPerLength CalculateWeight()
        {
            return MemberTypeHelpers.CalculateWeight(this);
        }

        public override void Scale(double factor)
        {
            MaterialThickness *= factor;
            base.Scale(factor);
        }
    }
}

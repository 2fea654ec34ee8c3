/*
 * Describes a hollow rectangular section member through its outer width and height, wall thickness
 * and outside corner radius, with the inside radius derived from the last two. Only the
 * parameterized constructor builds the centered rectangle profile, so a default instance keeps a
 * null Profile. The label plane sits on the member's side face at the axis start, and Scale
 * multiplies every dimension together so the section keeps its proportions.
 */
using STUDIO.Core.Geometry;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Members
{
    [Serializable]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(HSSMemberType), "RenraNex.Members.HSSMemberType")]
    public class HSSMemberType : MemberType
    {      
        /// <summary>
        /// Clamped at zero so a wall thicker than the corner radius gives a square inner corner:
        /// outside 0.25 with thickness 0.5 yields 0, not -0.25.
        /// </summary>
        public double InsideRadius => Math.Max(0, OutsideRadius - Thickness);
        public double Thickness { get; set; } = 0.25f;
        public double OutsideRadius { get; set; } = 0.25f;
        public override double Width { get; set; } = 4;
        public override double Height { get; set; } = 4;
        public override ICurve Profile { get; set; }

        public HSSMemberType() { }
        public HSSMemberType(string name, double width, double height, double thickness, double outsideRadius = 0.25f)
        {            
            Name = name;
            Width = width;
            Height = height;
            Thickness = thickness;
            OutsideRadius = outsideRadius;
            Profile = new Rectangle(Domain.Centered(width), Domain.Centered(height));
        }

        public override string ToString()
        {
            return $"{Name} - {Height} x {Width} x {Thickness}";
        }

        public override Plane GetMemberLabelPlane(Member member)
        {
            // Side direction, perpendicular to both the axis at its start and the member normal;
            // moving half the width along it reaches the section's outer face.
            var normal = member.Axis.DirectionAtParameter(0).Cross(member.Normal).Normalized();
            _ = member.Assembly;
            var offset = normal * Width / 2f;

            var origin = member.Axis.Start + offset;
            var zDir = member.Normal;
            var xDir = zDir.Cross(normal);
            return new Plane(origin, xDir, zDir);
        }

        public override void Scale(double factor)
        {
            this.Width *= factor;
            this.Height *= factor;
            this.Thickness *= factor;
            this.OutsideRadius *= factor;            
            // Null-conditional because a default-constructed instance has no Profile.
            this.Profile?.Scale(factor);
        }

    }
}

/*
 * Lays out a group of members side by side: each member gets its own plane, spaced evenly along
 * the plane's X axis, shifted by the justification settings and keyed by member Id for the base
 * transform.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using RenraNex.Connections;

namespace RenraNex.Members.Transforms
{
    public class MemberArray : MemberTransform
    {
        public XJustification XJustification { get; set; }
        public YJustification YJustification { get; set; }
        public Plane Plane { get; set; }
        public double Spacing { get; set; }
        public double Rotation { get; set; }

        public MemberArray(XJustification xJustification, YJustification yJustification, Plane plane, double spacing, double rotation)
        {
            this.XJustification = xJustification;
            this.YJustification = yJustification;
            this.Plane = plane;
            this.Spacing = spacing;
            this.Rotation = rotation;
        }

        protected override Dictionary<Guid, Plane> GetTransformPlanes(List<Member> members)
        {
            var planes = new Dictionary<Guid, Plane>();
            var separatedWidth = (members.Count - 1) * Spacing;
            // Offsets the row by justification; with 3 members and spacing 10, separatedWidth is
            // 20, and a justification value of 1 gives -10, placing members at x = -10, 0 and 10.
            var originOffsetX = ((int)this.XJustification - 1 - 1) * (separatedWidth / 2);

            for (int i = 0; i < members.Count; i++)
            {
                var member = members[i];

                var xLocation = originOffsetX + i * Spacing;
                var yLocation = ((int)this.YJustification - 1 - 1) * (member.Length / 2);

                var origin = Plane.Orient(new Point3d(xLocation, yLocation, 0));

                var x = Plane.X.Rotate(Plane.Y, Rotation, null);
                var y = x.Cross(Plane.Y);

                var p = new Plane(origin, x, y);
                // Add throws if two members share an Id.
                planes.Add(member.Id, p);
            }

            return planes;
        }
    }
}

/*
 * Lays members end to end from a start plane, placing each next plane past the previous member's
 * length plus Gap.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry;

namespace RenraNex.Members.Transforms
{
    public class MembersInALine : MemberTransform
    {
        public Plane Plane { get; set; }
        public double Gap { get; set; }

        public MembersInALine(Plane plane, double gap)
        {
            Plane = plane;
            Gap = gap;
        }

        protected override Dictionary<Guid, Plane> GetTransformPlanes(List<Member> members)
        {
            var planes = new Dictionary<Guid, Plane>();
            var currentPlane = Plane.Duplicate();
            for (var i = 0; i < members.Count; i++)
            {
                var member = members[i];
                planes.Add(member.Id, currentPlane);
                // Offsets accumulate: lengths 3000 and 2000 with Gap 10 give offsets 0, -3010 and
                // -5020 for three members.
                currentPlane = currentPlane.Offset(-(member.Length + Gap));
            }

            return planes;
        }
    }
}

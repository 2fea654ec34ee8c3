/*
 * Moves members from their current placement to target planes that a subclass supplies per member
 * Id. GetCurrentPlanes builds each member's plane at its axis start, and GetTransforms pairs it
 * with the target plane to make a plane-to-plane transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using RenraNex.Members.Helpers;

namespace RenraNex.Members.Transforms
{
    public abstract class MemberTransform : IMemberTransform
    {
        protected abstract Dictionary<Guid, Plane> GetTransformPlanes(List<Member> members);

        public void Transform(List<Member> members, out Dictionary<Guid, Transform> transforms)
        {
            // All transforms are computed from the unmoved members before any member is baked or
            // moved.
            transforms = GetTransforms(members);
            foreach (var member in members)
            {
                BakeConnectionDetails.Execute(member);
                member.Transform(transforms[member.Id]);
            }
        }

        public Dictionary<Guid, Transform> GetTransforms(List<Member> members)
        {
            var from = GetCurrentPlanes(members);
            var to = GetTransformPlanes(members);

            // The subclass must return a plane for each member Id, or this lookup throws
            // KeyNotFoundException; duplicate Ids make ToDictionary throw ArgumentException.
            return members.ToDictionary(m => m.Id, m => STUDIO.Core.Geometry.Transform.CreatePlaneToPlaneTransform(from[m.Id], to[m.Id]));
        }

        public static Dictionary<Guid, Plane> GetCurrentPlanes(List<Member> members)
        {
            return members.ToDictionary(m => m.Id, GetCurrentPlane);
        }

        private static Plane GetCurrentPlane(Member member)
        {
            var origin = member.Axis.Start;
            var normal = member.Axis.NormalAt(0);
            // The plane's x-axis is the start direction crossed with the start normal.
            var xAxis = member.Axis.DirectionAtParameter(0).Cross(normal);

            return new Plane(origin, xAxis, normal);
        }
    }
}

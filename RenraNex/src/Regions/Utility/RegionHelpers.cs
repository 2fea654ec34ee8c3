/*
 * Builds a Member on a 2d line lifted into 3d through a plane, copying type, priority and
 * justifications from a MemberBuilder. The member's normal comes from the builder, from the line
 * itself, or from a given 2d vector. Each Member built here gets an empty name.
 */
using System;
using System.Linq;
using STUDIO.Core;
using STUDIO.Core.Geometry;
using RenraNex.Members;

namespace RenraNex.Regions.Utility
{
    public static class RegionHelpers
    {
        /// <summary>
        /// Accepts a Member Builder and a 2d line (with a plane), and constructs a Member from that information
        /// </summary>
        public static Member BuildMemberOnLine2d(MemberBuilder builder, Line2d axis2d, Plane plane)
        {
            // A null builder normal is replaced by the line direction's normal, reversed,
            // normalized and lifted into the plane.
            var normal = builder.Normal ?? axis2d.Direction.GetNormal().Reverse().Normalized().To3d(plane);

            return new Member(axis2d.To3d(plane), "", normal)
            {
                MemberTypeId = builder.MemberTypeId,
                Priority = builder.Priority,
                XJustification = builder.XJustification,
                YJustification = builder.YJustification
            };
        }
        public static Member BuildMemberOnLine2d(MemberBuilder builder, Line2d axis2d, Plane plane, Vector2d normalAtStart)
        {
            // This overload ignores builder.Normal and always uses the supplied 2d normal.
            return new Member(axis2d.To3d(plane), "", normalAtStart.To3d(plane))
            {
                MemberTypeId = builder.MemberTypeId,
                Priority = builder.Priority,
                XJustification = builder.XJustification,
                YJustification = builder.YJustification
            };
        }
    }
}

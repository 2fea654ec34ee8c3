using System;
using RenraNex.Members;
using RenraNex.Members.ColorRules;
using RenraNex.Connections;
using STUDIO.Core.Drawings;
using RenraNex.Stud.MemberTypes;
using System.Linq;
using STUDIO.Core.Visualization;
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using RenraNex.Projects;

namespace RenraNex.Drawings.Members
{
    public abstract class MemberDrawingGenerator : DrawingGenerator<Member>
    {
        // Helper method to check if the segment is orthogonal to the view plane Z-axis
        protected static bool IsOrthographic(Member member, MemberSegment segment, ViewSettings view)
        {
            // The segment counts as lying in the view when its direction is within 0.01 of
            // perpendicular to the view normal.
            var resultZ = Math.Abs(segment.Direction.Normalized().Dot(view.Plane.Z));
            return resultZ < 0.01;
        }

        // Determine the viewing side based on the view direction and segment
        public static MemberViewSide GetViewSide(MemberSegment segment, ViewSettings view)
        {
            // Get the member's local axes
            var axisDir = segment.Direction.Normalized().Reverse();
            var normal = segment.Normal.Normalized();
            var right = normal.Cross(axisDir);

            var viewDir = view.Plane.Z.Normalized();

            (double dot, MemberViewSide side)[] dots =
           [
                // Right face: member's right vs. View direction
                (viewDir.Dot(right), MemberViewSide.Right),

                // Left face: member's left vs. View direction
                (viewDir.Dot(right.Reverse()), MemberViewSide.Left),

                // Top face: member's up vs. View direction
                (viewDir.Dot(normal), MemberViewSide.Top),

                // Bottom face: member's down vs. View direction
                (viewDir.Dot(normal.Reverse()), MemberViewSide.Bottom),

                // Start face: member's backward vs. View direction
                (viewDir.Dot(axisDir), MemberViewSide.Start),

                // End face: member's forward vs. View direction
                (viewDir.Dot(axisDir.Reverse()), MemberViewSide.End)
            ];
            var tol = RenraNexProject.ActiveProject.AngularTolerance;
            // The first face whose outward direction matches the view direction within the project
            // angular tolerance wins. The order of the array decides ties.
            var result = dots.FirstOrDefault(c => Math.Abs(c.dot - 1) <= tol);
            // A default tuple means nothing matched, which happens for oblique views.
            if(result!=default)
                return result.side;

            return MemberViewSide.None;
        }
        protected static List<int> GetMemberProfileViewFaces(Member member, MemberSegment segment, ViewSettings view)
        {
            // The result depends on the view side, so a segment seen obliquely (None) gets
            // whatever faces the provider gives for None.
            return [.. MemberProfileViewFaceProviders.GetVisibleMachineProfileFaceIndices(member.MemberType, GetViewSide(segment, view))];
        }

    }
}

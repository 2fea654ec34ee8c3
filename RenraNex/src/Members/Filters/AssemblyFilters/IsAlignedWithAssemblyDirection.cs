/*
 * Accepts a member of a planar assembly when its axis, projected into the assembly plane, points
 * along a given 2D direction within a small angle range, and can optionally count the opposite
 * direction too. Members outside planar assemblies are rejected.
 */
using RenraNex.Assemblies;
using STUDIO.Core.Geometry;
using System;
using System.Linq;

namespace RenraNex.Members.Filters.AssemblyFilters
{
    public class IsAlignedWithAssemblyDirection : IMemberFilter
    {
        public Vector2d Direction { get; set; }

        public Domain AcceptableAngleRange { get; set; } = new Domain(-.01, .01);

        public bool AcceptReverse { get; set; }

        public IsAlignedWithAssemblyDirection(Vector2d direction, bool accesptReverse) {
            Direction = direction;
            AcceptReverse = accesptReverse;
        }

        public bool ShouldInclude(Member member) {

            if (member.Assembly is not PlanarAssembly assembly) {
                return false;
            }

            var lineDirection = Line2d.Project3DLineTo2DPlaneSpace(new Line(member.Axis.Start, member.Axis.End), assembly.Plane).Direction;

            // The angle is measured both ways and the smaller value kept, so the result is the
            // same whichever vector is taken as the reference.
            var angle = Math.Min(Direction.AngleTo(lineDirection), lineDirection.AngleTo(Direction));

            if (AcceptableAngleRange.TestNumberInclusion(angle) > 0) {
                return true;
            }

            if (AcceptReverse) {

                // Reversing lets an axis drawn from end to start still match when AcceptReverse is
                // set.
                lineDirection = lineDirection.Reverse();

                angle = Math.Min(Direction.AngleTo(lineDirection), lineDirection.AngleTo(Direction));

                if (AcceptableAngleRange.TestNumberInclusion(angle) > 0) {
                    return true;
                }


            }

            return false;
        }
    }
}

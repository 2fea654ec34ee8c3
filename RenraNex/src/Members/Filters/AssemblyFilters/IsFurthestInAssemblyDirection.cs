/*
 * Accepts a member only when it ranks first among all members of its planar assembly under a
 * directional comparer. The comparer is built from the given 2D direction and its perpendicular,
 * both mapped into the assembly plane. Members outside planar assemblies are rejected.
 */
using RenraNex.Assemblies;
using STUDIO.Core.Geometry;
using RenraNex.Members.Comparers;
using System.Linq;

namespace RenraNex.Members.Filters.AssemblyFilters
{
    public class IsFurthestInAssemblyDirection : IMemberFilter
    {
        public Vector2d Direction { get; set; }

        public double AxisEvaluationParameter { get; set; }

        public IsFurthestInAssemblyDirection(Vector2d direction, double axisEvaluationParameter) {
            Direction = direction;
            AxisEvaluationParameter = axisEvaluationParameter;
        }

        public bool ShouldInclude(Member member) {

            if (member.Assembly is not PlanarAssembly assembly) {
                return false;
            }

            var members = assembly.GetMembers();

            var primaryDirection = Direction.ToTriple(assembly.Plane);
            // Rotates Direction by a quarter turn to give the comparer's secondary direction, for
            // example (1, 0) becomes (0, 1).
            var secondaryDirection = new Vector2d(-Direction.Y, Direction.X).ToTriple(assembly.Plane);

            var comparer = new MemberDirectionalComparer(primaryDirection, secondaryDirection, AxisEvaluationParameter);

            var orderedMembers = members.OrderByDescending(m => m, comparer);

            return member.Id == orderedMembers.First().Id;
        }
    }
}

/*
 * Accepts a member whose axis comes within Tolerance of a given curve.
 */
using STUDIO.Core.Geometry;
using RenraNex.Members;

namespace RenraNex.Members.Filters.MemberFilters
{
    public class IntersectsCurve : IMemberFilter
    {
        public Curve Curve { get; set; }
        public double Tolerance { get; set; }

        public IntersectsCurve(Curve curve, double tolerance) {
            Curve = curve;
            Tolerance = tolerance;
        }

        public bool ShouldInclude(Member member) {
            var distance = Curve.DistanceTo(member.Axis);
            // The comparison is inclusive, so a zero tolerance still accepts an axis at a distance
            // of exactly zero.
            if (distance <= Tolerance) {
                return true;
            }
            return false;
        }

    }
}

using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;

namespace RenraNex.Conditions.Members
{
    /// <summary>
    /// Condition to check whether a member intersects a curve, to a given distance.
    /// </summary>
    [System.Serializable]
    public class IntersectsCurve : Condition<Member>
    {
        /// <inheritdoc/>
        public IntersectsCurve(Curve curve, double tolerance)
        {
            Curve = curve;
            Tolerance = tolerance;
        }

        /// <inheritdoc/>
        public override bool Check(Member member)
        {
            // Distance to the analytical axis only, so the member's cross-section is not counted.
            return Curve.DistanceTo(member.Axis.Analytical) <= Tolerance;
        }

        /// <summary>
        /// Curve to check for
        /// </summary>
        public Curve Curve { get; set; }

        /// <summary>
        /// Distance to check for
        /// </summary>
        public double Tolerance { get; set; }
    }
}

/*
 * Tests whether a chosen Y-justified plane on one member is coplanar, within Tolerance, with a
 * chosen plane on the other, evaluating each plane where the axes come closest.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;

namespace RenraNex.Conditions.MemberMember
{
    [Serializable]
    public class CoplanarYPlanes : Condition<MemberMemberPair>
    {
        public YJustification Y1 { get; set; }
        public YJustification Y2 { get; set; }
        public double Tolerance { get; set; }

        public CoplanarYPlanes(YJustification y1, YJustification y2, double tolerance)
        {
            Y1 = y1;
            Y2 = y2;
            Tolerance = tolerance;
        }

        public override bool Check(MemberMemberPair value)
        {
            // The pair is tried in both orders, so Y1 is also applied to Member2 and Y2 to
            // Member1; either assignment being coplanar is enough to pass.
            if (AreCoplanarYPlanes(value.Member1, value.Member2, Y1, Y2))
                return true;

            if (AreCoplanarYPlanes(value.Member2, value.Member1, Y1, Y2))
                return true;

            return false;
        }

        private bool AreCoplanarYPlanes(Member member1, Member member2, YJustification yJustification1, YJustification yJustification2)
        {
            // The closest point is taken from the first argument's axis toward the second's, and
            // each plane is evaluated at that point's parameter on its own member's axis.
            Point3d closestPoint = member1.Axis.Analytical.ClosestPointTo(member2.Axis.Analytical);
            Plane member1Plane = member1.GetPlane(yJustification1, member1.Axis.ParameterAtPoint(closestPoint));
            Plane member2Plane = member2.GetPlane(yJustification2, member2.Axis.ParameterAtPoint(closestPoint));
            return member1Plane.IsCoplanar(member2Plane, Tolerance);
        }
    }
}

/*
 * Tests whether an operation lies within CheckDistance of its member's start, end, or either,
 * reading the operation's Location as a fraction of the member's length.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System;

namespace RenraNex.Conditions.MemberOperation
{
    [Serializable]
    public class IsCloseToEndPoint : Condition<MemberOperationPair>
    {
        public double CheckDistance { get; set; }
        public bool ConsiderStart { get; set; } = true;
        public bool ConsiderEnd { get; set; } = true;

        public IsCloseToEndPoint(double checkDistance, bool considerStart, bool considerEnd)
        {
            CheckDistance = checkDistance;
            ConsiderStart = considerStart;
            ConsiderEnd = considerEnd;
        }

        public override bool Check(MemberOperationPair value)
        {
            // Example: Location 0.01 on a member of length 5000 is 50 from the start, which passes
            // when CheckDistance is 50 or more.
            if (ConsiderStart && value.Operation.Location * value.Member.Length <= CheckDistance)
                return true;

            // With CheckDistance 100 on that member, Location 0.98 gives 4900 and passes the end
            // test because 4900 >= 4900.
            if (ConsiderEnd && value.Operation.Location * value.Member.Length >= value.Member.Length - CheckDistance)
                return true;

            return false;
        }
    }
}

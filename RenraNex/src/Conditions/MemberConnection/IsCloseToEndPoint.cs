/*
 * Tests whether the point where a member meets its connection lies within CheckDistance of the
 * member's start, its end, or either, depending on two switches.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System;

namespace RenraNex.Conditions.MemberConnection
{
    [Serializable]
    public class IsCloseToEndPoint : Condition<MemberConnectionPair>
    {
        public double CheckDistance { get; set; }
        /// <summary>
        /// These defaults are overwritten by the constructor, which always sets both switches.
        /// </summary>
        public bool ConsiderStart { get; set; } = true;
        public bool ConsiderEnd { get; set; } = true;

        public IsCloseToEndPoint(double checkDistance, bool considerStart, bool considerEnd)
        {
            CheckDistance = checkDistance;
            ConsiderStart = considerStart;
            ConsiderEnd = considerEnd;
        }

        public override bool Check(MemberConnectionPair value)
        {
            // The parameter is multiplied by Member.Length below, so it is read as a fraction of
            // the length: with length 3000 and parameter 0.02 the point sits 60 from the start.
            double connectionPointParameter = value.Connection.GetConnectionParameter(value.Member.Id);

            if (ConsiderStart && connectionPointParameter * value.Member.Length <= CheckDistance)
                return true;

            // Inclusive end test: with length 3000 and CheckDistance 100, any position of 2900 or
            // more passes.
            if (ConsiderEnd && connectionPointParameter * value.Member.Length >= value.Member.Length - CheckDistance)
                return true;

            return false;
        }
    }
}

/*
 * Tests whether a member's axis, sampled at parameter 0, points along Direction within AngleRange,
 * and can also accept an axis pointing the opposite way.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Members
{
    [Serializable]
    public class IsAlignedWithDirection : Condition<Member>
    {
        public Vector3d Direction { get; set; }
        public bool AcceptReverse { get; set; }
        /// <summary>
        /// This default stays only when the two-argument constructor is used; the JSON constructor
        /// replaces it.
        /// </summary>
        public Domain AngleRange { get; set; } = new Domain(-0.01, 0.01);


        [JsonConstructor]
        public IsAlignedWithDirection(Vector3d direction, bool acceptReverse, Domain angleRange)
        {
            Direction = direction;
            AcceptReverse = acceptReverse;
            AngleRange = angleRange;
        }

        public IsAlignedWithDirection(Vector3d direction, bool acceptReverse)
        {
            Direction = direction;
            AcceptReverse = acceptReverse;
        }

        public override bool Check(Member member)
        {
            Vector3d axisDir = member.Axis.DirectionAtParameter(0);

            // The smaller of the two angle orders is kept, so the result does not depend on which
            // vector the angle is measured from.
            double angle = Math.Min(Direction.AngleTo(axisDir), axisDir.AngleTo(Direction));

            // A positive result from TestNumberInclusion counts as inside the range.
            if (AngleRange.TestNumberInclusion(angle) > 0)
                return true;

            if (AcceptReverse)
            {
                // Example: an axis exactly opposite Direction measures pi and fails; reversed it
                // measures 0, which the default range accepts.
                axisDir = axisDir.Reverse();

                angle = Math.Min(Direction.AngleTo(axisDir), axisDir.AngleTo(Direction));

                if (AngleRange.TestNumberInclusion(angle) > 0)
                    return true;
            }

            return false;
        }
    }
}

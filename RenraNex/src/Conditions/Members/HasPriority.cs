/*
 * Accepts a member when its Priority lies within AcceptedRange, with the active settings' absolute
 * tolerance and the Strict flag both passed to the range test.
 */
using System;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Members;

namespace RenraNex.Conditions.Members
{
    [System.Serializable]
    public class HasPriority : Condition<Member>
    {
        public Domain AcceptedRange { get; set; }

        public bool Strict { get; set; }

        public HasPriority(Domain acceptedRange, bool strict)
        {
            AcceptedRange = acceptedRange;
            Strict = strict;
        }

        public override bool Check(Member value)
        {
            // The tolerance is read from the active settings on every check, not when the
            // condition is built.
            return AcceptedRange.Includes(value.Priority, Strict, Settings.ActiveSettings.AbsoluteTolerance);
        }

        public override void Scale(double factor)
        {
            // Scaling goes to the accepted range only.
            AcceptedRange.Scale(factor);
        }
    }
}

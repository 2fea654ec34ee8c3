/*
 * Accepts members whose length falls in AcceptedRange, passing Strict and the global absolute
 * tolerance through to the range test.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Members
{
    [Serializable]
    public class Length : Condition<Member>
    {
        public Domain AcceptedRange { get; set; }
        public bool Strict { get; set; }

        public Length(Domain acceptedRange, bool strict)
        {
            AcceptedRange = acceptedRange;
            Strict = strict;
        }

        public override bool Check(Member value)
        {
            // The tolerance is read from the active settings on every check, so a change to the
            // settings affects conditions already built.
            return AcceptedRange.Includes(value.Length, Strict, Settings.ActiveSettings.AbsoluteTolerance);
        }

        public override void Scale(double factor)
        {
            // Scaling the condition passes the same factor to AcceptedRange.Scale.
            AcceptedRange.Scale(factor);
        }
    }
}

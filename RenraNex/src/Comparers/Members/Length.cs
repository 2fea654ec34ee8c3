/*
 * Orders members by Length, treating lengths closer than Tolerance as equal. A null member sorts
 * before any non-null one, and two nulls compare equal.
 */
using System;
using System.Collections.Generic;
using RenraNex.Members;
using STUDIO.Core.Comparers;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Comparers;
using STUDIO.Core.Geometry.Utility.Comparers;
using System.Text.Json.Serialization;

namespace RenraNex.Comparers.Members
{
    public class Length : IComparer<Member>
    {
        /// <summary>
        /// Tolerance to compare the <see cref="Member.Length"/> of x and y
        /// </summary>
        public double Tolerance { get; set; } = double.Epsilon;

        public Length(double tolerance)
        {
            Tolerance = tolerance;
        }

        public int Compare(Member x, Member y)
        {
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            var diff = x.Length - y.Length;

            // The test is strict, so a difference exactly equal to Tolerance still gives a sign.
            // With Tolerance 0.5, lengths 10.2 and 10.0 give 0, and lengths 11 and 10 give 1.
            if (Math.Abs(diff) < Tolerance) return 0;

            return Math.Sign(diff);
        }
    }
}

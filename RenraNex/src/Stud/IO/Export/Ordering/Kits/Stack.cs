using System;
using STUDIO.Core.Geometry.Units;
using RenraNex.Members;

namespace RenraNex.Stud.IO.Export.Ordering.Kits
{
    public class Stack
    {
        public Stack(double maxLength)
        {
            MaxLength = maxLength;
        }

        // Maximum length for a stack
        public double MaxLength { get; set; }

        // Length of the stack is the length of the largest run
        public double Length => Math.Max(Bottom.Length, Top.Length);

        // Bottom and Top Runs
        public Run Bottom { get; } = new Run(true);
        /// <summary>
        /// Length is the longer of the two runs, and both runs are checked against the same
        /// MaxLength.
        /// </summary>
        public Run Top { get; } = new Run(false);

        // Whether a given member fits on the top of the stack
        public bool CanAddToTop(Member member)
        {
            // This checks only the top run; the bottom run's fill does not limit what the top can
            // take.
            return Top.CanAdd(member, this);
        }
    }
}

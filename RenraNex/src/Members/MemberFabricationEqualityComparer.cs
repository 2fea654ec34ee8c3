/*
 * Decides whether two members count as the same for fabrication: matching name or name prefix
 * unless names are ignored, the same member type, lengths within a tolerance, and the same
 * operations at matching locations. Equals and GetHashCode share the name rules and sort
 * operations the same way, by location with the tolerant comparer and then by name.
 */
using STUDIO.Core.Geometry.Utility.Comparers;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Members
{
    public class MemberFabricationEqualityComparer : EqualityComparer<Member>
    {
        public bool IgnoreName { get; set; }
        /// <summary>
        /// A count above zero compares only that many leading characters, and zero or less compares
        /// the whole name. With 3, "B12a" and "B12b" both reduce to "B12" and match.
        /// </summary>
        public int NumOfNameCharsToConsider { get; set; }

        double Tolerance { get; set; }
        IComparer<double> DoubleComparer { get; set; }

        public MemberFabricationEqualityComparer(bool ignoreName = false)
        {
            this.IgnoreName = ignoreName;
            // This same 0.01 is used for lengths, operation locations and sorting.
            this.Tolerance = 0.01;
            this.DoubleComparer = new DoubleTolerantEqualityComparer() { Tolerance = this.Tolerance };
        }

        public override bool Equals(Member x, Member y)
        {
            // Two null members are also unequal.
            if (x == null || y == null) return false;
            if (!this.IgnoreName)
            {
                if (this.NumOfNameCharsToConsider > 0)
                {
                    string a = x.Name.Substring(0, Math.Min(this.NumOfNameCharsToConsider, x.Name.Length));
                    string b = y.Name.Substring(0, Math.Min(this.NumOfNameCharsToConsider, y.Name.Length));
                    if (a != b) return false;
                }
                else
                {
                    if (x.Name != y.Name) return false;
                }
            }
            if (x.MemberType != y.MemberType) return false;
            if (Math.Abs(x.Length - y.Length) > this.Tolerance) return false;

            // Sorting puts both lists in a common order so the loop can pair operation i with
            // operation i.
            List<IOperation> xOperations = x.Operations.OrderBy(op => op.Location, this.DoubleComparer).ThenBy(op => op.Name).ToList();
            List<IOperation> yOperations = y.Operations.OrderBy(op => op.Location, this.DoubleComparer).ThenBy(op => op.Name).ToList();
            if (xOperations.Count != yOperations.Count) return false;
            for (int i = 0; i < xOperations.Count; i++)
            {
                if (Math.Abs(xOperations[i].Location - yOperations[i].Location) > this.Tolerance) return false;
                if (xOperations[i].Name != yOperations[i].Name) return false;
            }

            return true;
        }

        public override int GetHashCode(Member obj)
        {
            // Length and locations stay out of the hash, since values that Equals accepts within
            // tolerance could otherwise hash differently.
            int hash = 19;
            List<IOperation> operations = obj.Operations.OrderBy(op => op.Location, this.DoubleComparer).ThenBy(op => op.Name).ToList();
            foreach (IOperation op in operations)
            {
                hash = (hash * 31) + op.Name.GetHashCode();
            }
            // A null member type adds 0.
            hash = hash ^ (obj.MemberType?.GetHashCode() ?? 0);
            if (!this.IgnoreName)
            {
                if (this.NumOfNameCharsToConsider > 0)
                {
                    int numOfChars = Math.Min(this.NumOfNameCharsToConsider, obj.Name.Length);
                    hash = hash ^ obj.Name.Substring(0, numOfChars).GetHashCode();
                }
                else
                {
                    hash = hash ^ obj.Name.GetHashCode();
                }
            }
            return hash;
        }
    }
}

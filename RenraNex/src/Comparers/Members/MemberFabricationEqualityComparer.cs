/*
 * Decides whether two members are interchangeable for fabrication. They must share a name or name
 * prefix unless IgnoreName is set. If ConsiderAssemblyOrientation is set, they must also share a
 * planar assembly and facing. In all cases they need the same member type, lengths within
 * Tolerance, and operations that match pairwise by sorted location and name. GetHashCode uses only
 * operation names, member type and name, so members that count as equal within tolerance still
 * hash alike.
 */
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using STUDIO.Core.Geometry.Utility.Comparers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Comparers.Members
{
    public class MemberFabricationEqualityComparer : EqualityComparer<Member>
    {

        public bool IgnoreName { get; set; }

        /// <summary>
        /// The tolerance for comparing the length and location of <see cref="IOperation"/>s
        /// </summary>
        public double Tolerance { get; set; }

        public bool ConsiderAssemblyOrientation { get; set; }

        public int NumOfNameCharsToConsider { get; set; }


        public MemberFabricationEqualityComparer(double tolerance, bool ignoreName)
        {
            IgnoreName = ignoreName;
            Tolerance = tolerance;
            // DoubleComparer copies Tolerance here, so changing Tolerance later affects only the
            // direct length and location checks, not the operation ordering.
            DoubleComparer = new DoubleTolerantEqualityComparer()
            {
                Tolerance = Tolerance
            };
        }

        public MemberFabricationEqualityComparer(bool ignoreName = false)
        {
            IgnoreName = ignoreName;
            Tolerance = RenraNexProject.ActiveProject.DistanceTolerance;
            DoubleComparer = new DoubleTolerantEqualityComparer()
            {
                Tolerance = Tolerance
            };
        }

        private IComparer<double> DoubleComparer;

        public override bool Equals(Member x, Member y)
        {

            // Any null input, even two nulls, is reported as unequal.
            if (x == null || y == null) return false;

            if (!IgnoreName)
            {
                if (NumOfNameCharsToConsider > 0)
                {
                    // Only a prefix is compared; names shorter than the count are compared whole.
                    // With a count of 3, "B12a" and "B12b" both give "B12" and pass.
                    if (x.Name.Substring(0, Math.Min(NumOfNameCharsToConsider, x.Name.Length)) !=
                        y.Name.Substring(0, Math.Min(NumOfNameCharsToConsider, y.Name.Length)))
                        return false;
                }
                else
                {
                    if (x.Name != y.Name)
                        return false;
                }


            }

            if (ConsiderAssemblyOrientation)
            {
                if (x.AssemblyId != y.AssemblyId) return false;

                if (x.Assembly as IPlanarAssembly == null) return false;

                // Direction crossed with normal at parameter 0 gives a unit vector across the
                // member, so it shows which way the member faces in its assembly.
                var vectorX = x.Axis.DirectionAtParameter(0).Cross(x.Axis.NormalAt(0)).Normalized();
                var vectorY = y.Axis.DirectionAtParameter(0).Cross(y.Axis.NormalAt(0)).Normalized();

                // Both vectors are unit length, so the dot product must reach 1 -
                // AngularTolerance, for example 0.99 for a tolerance of 0.01. Members facing
                // opposite ways give about -1 and fail.
                if (vectorX.Dot(vectorY) < 1 - RenraNexProject.ActiveProject.AngularTolerance) return false;

            }

            
            if (x.MemberType != y.MemberType) return false;

            if (Math.Abs(x.Length - y.Length) > Tolerance) return false;

            // Both lists are sorted the same way, so index i pairs corresponding operations.
            // Locations within tolerance are then ordered by name.
            var opsX = x.Operations
                .OrderBy(op => op.Location, DoubleComparer)
                .ThenBy(op => op.Name)
                .ToList();

            var opsY = y.Operations
                .OrderBy(op => op.Location, DoubleComparer)
                .ThenBy(op => op.Name)
                .ToList();

            // A differing operation count fails before the pairwise loop indexes into both lists.
            if (opsX.Count != opsY.Count) return false;

            for (int i = 0; i < opsX.Count; i++)
            {
                if (Math.Abs(opsX[i].Location - opsY[i].Location) > Tolerance) return false;
                if (opsX[i].Name != opsY[i].Name) return false;

            }

            return true;

        }

        public override int GetHashCode(Member obj)
        {
            int hash = 19;

            foreach (var op in obj.Operations.OrderBy(op => op.Location, DoubleComparer).ThenBy(op => op.Name))
            {
                // Only names feed this order-sensitive hash. Locations and length are left out
                // because tolerance-equal values could hash differently.
                hash = hash * 31 + op.Name.GetHashCode();
            }

            // A null member type contributes 0.
            hash ^= obj.MemberType?.GetHashCode() ?? 0;

            if (!IgnoreName)
            {
                if (NumOfNameCharsToConsider > 0)
                {
                    var numOfChars = Math.Min(NumOfNameCharsToConsider, obj.Name.Length);
                    hash ^= obj.Name.Substring(0, numOfChars).GetHashCode();
                }
                else
                {
                    hash ^= obj.Name.GetHashCode();
                }
            }

            return hash;
        }
    }


}

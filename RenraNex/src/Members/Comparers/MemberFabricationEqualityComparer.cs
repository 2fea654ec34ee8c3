using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Assemblies;
using RenraNex.Operations;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Utility.Comparers;

namespace RenraNex.Members.Comparers
{
    /// <summary>
    /// Compares two <see cref="Member"/> objects based on their type, operations, name (optional), and assembly orientation (optional). 
    /// </summary>
    public class MemberFabricationEqualityComparer : EqualityComparer<Member>
    {
        /// <summary>
        /// Gets or sets whether MemberFabricationEqualityComparer ignores the names of members.
        /// </summary>
        public bool IgnoreName { get; set; }

        /// <summary>
        /// Gets or sets the tolerance when comparing the locations of operations, and the length of members. 
        /// </summary>
        public double Tolerance { get; set; }

        /// <summary>
        /// Gets or sets whether MemberFabricationEqualityComparer considers the position of members in their assemblies when considering equality. 
        /// </summary>
        public bool ConsiderAssemblyOrientation { get; set; }

        /// <summary>
        /// Gets or sets whether MemberFabricationEqualityComparer considers the num characters in the name of members. 
        /// </summary>
        public int NumOfNameCharsToConsider { get; set; }

        /// <summary>
        /// This comparer orders operations by location with a tolerance, so operations at nearly
        /// the same spot keep a consistent order between the two members.
        /// </summary>
        IComparer<double> DoubleComparer;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberFabricationEqualityComparer"/> class.
        /// </summary>
        /// <param name="tolerance">The tolerance used when comparing locations of operations and lengths of members.</param>
        /// <param name="ignoreName">Should the name of the members be ignored when determining equality.</param>
        public MemberFabricationEqualityComparer(double tolerance, bool ignoreName)
        {
            this.IgnoreName = ignoreName;

            this.Tolerance = tolerance;
            // The inner comparer takes its tolerance once, here. Setting Tolerance later changes
            // the length and location checks but not the sort order of operations.
            DoubleTolerantEqualityComparer doubleComparer = new DoubleTolerantEqualityComparer();
            doubleComparer.Tolerance = this.Tolerance;
            this.DoubleComparer = doubleComparer;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberFabricationEqualityComparer"/> class using the active project's distance tolerance.
        /// </summary>
        /// <param name="ignoreName">Should the name of the members be ignored when determining equality.</param>
        public MemberFabricationEqualityComparer(bool ignoreName = false)
        {
            this.IgnoreName = ignoreName;
            this.Tolerance = RenraNexProject.ActiveProject.DistanceTolerance;
            DoubleTolerantEqualityComparer doubleComparer = new DoubleTolerantEqualityComparer();
            doubleComparer.Tolerance = this.Tolerance;
            this.DoubleComparer = doubleComparer;
        }

        /// <summary>
        /// Determines whether the specified member objects are equal.
        /// </summary>
        /// <param name="x">The first member object to compare.</param>
        /// <param name="y">The second member object to compare.</param>
        /// <returns>true if the specified members are equal; otherwise, false.</returns>
        public override bool Equals(Member x, Member y)
        {
            // A null member never equals anything, including another null.
            if (x == null || y == null) return false;

            if (!IgnoreName)
            {
                
                // if NumOfNameCharsToConsider greater than 0, only compare that amount of characters from names
                if (NumOfNameCharsToConsider > 0)
                {
                    // Each name is cut to at most NumOfNameCharsToConsider characters, so a
                    // shorter name is compared whole. For example, with 3, "WS12" and "WS19"
                    // match, but "W" and "WS1" do not.
                    if (x.Name.Substring(0, Math.Min(NumOfNameCharsToConsider, x.Name.Length)) != y.Name.Substring(0, Math.Min(NumOfNameCharsToConsider, y.Name.Length)))
                        return false;
                }
                else
                {
                    if (x.Name != y.Name)
                        return false;
                }
                
            }

            // The orientation check applies only to members of the same planar assembly; any other
            // case is unequal.
            if (ConsiderAssemblyOrientation)
            {
                // Must compare right assemblies
                if (x.AssemblyId != y.AssemblyId)
                    return false;

                // Must be working in a planar assembly (for now)
                if (!(x.Assembly is PlanarAssembly planarAssembly)) return false;
                

                // The axis direction crossed with the member normal gives the in-plane side
                // direction at the axis midpoint.
                Triple xDirection = x.Axis.DirectionAtParameter(.5).Cross(x.Normal).Normalized();
                Triple yDirection = y.Axis.DirectionAtParameter(.5).Cross(y.Normal).Normalized();

                // if cosine close to 1 or -1, good - different magnitudes for pos vs neg which is why this looks weird
                if (xDirection.Dot(yDirection) < 1 - RenraNexProject.ActiveProject.AngularTolerance)
                    return false;
            }

            // Member types are compared by reference or by the type's own equality, not by their
            // dimensions.
            if (x.MemberType != y.MemberType) return false;
            if (Math.Abs(x.Length - y.Length) > this.Tolerance) return false;

            //Order operations by location, then by name
            List<IOperation> xOpsOrdered = x.Operations.OrderBy(op => op.Location, DoubleComparer).ThenBy(op => op.Name).ToList();
            List<IOperation> yOpsOrdered = y.Operations.OrderBy(op => op.Location, DoubleComparer).ThenBy(op => op.Name).ToList();

            if (xOpsOrdered.Count != yOpsOrdered.Count) return false;
            for (int i = 0; i < xOpsOrdered.Count; i++)
            {
                // Paired operations must sit within Tolerance of each other and carry the same
                // name.
                if (Math.Abs(xOpsOrdered[i].Location - yOpsOrdered[i].Location) > this.Tolerance) return false;
                if (xOpsOrdered[i].Name != yOpsOrdered[i].Name) return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The Object for which a hash code is to be returned.</param>
        /// <returns>A hash code for the specified object.</returns>
        public override int GetHashCode(Member obj)
        {
            // Only the operation names, the member type and the name enter the hash. Locations and
            // length are left out, so members that are equal within tolerance still hash alike.
            int hash = 19;

            var props = obj.Operations.OrderBy(op => op.Location, DoubleComparer).ThenBy(op => op.Name).ToList();
            foreach (IOperation prop in props)
            {
                unchecked
                {
                    hash = hash * 31 + prop.Name.GetHashCode();
                }
            }
                unchecked
                {
                    // The member type is XOR'd in after the operations, and a null type adds
                    // nothing.
                    hash ^= obj.MemberType?.GetHashCode() ?? 0;
                    if (!IgnoreName)
                    {
                    
                        // if NumOfNameCharsToConsider greater than 0, only take that amount of characters from name
                    
                        if (NumOfNameCharsToConsider > 0)
                        {
                            int numCharsToTake = Math.Min(NumOfNameCharsToConsider, obj.Name.Length);
                            // The name is truncated the same way as in Equals, so members that are
                            // equal under a prefix match get the same hash.
                            hash ^= obj.Name.Substring(0, numCharsToTake).GetHashCode();
                        }
                        else
                        {
                            hash ^= obj.Name.GetHashCode();
                        }
                    }
                }
            return hash;
        }
    }
}

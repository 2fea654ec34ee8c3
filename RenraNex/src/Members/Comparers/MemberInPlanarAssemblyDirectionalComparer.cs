using RenraNex.Assemblies;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Members.Comparers
{
    /// <summary>
    /// Compares two <see cref="Member"/> objects that are in the same <see cref="PlanarAssembly"/> by its 2D plane based on their position along a primary direction, then a secondary direction
    /// </summary>
    //Can't make EqualityComparer because equal is not necessary equal here. a->b & b->a here a and b would eqaul true but have different hashcodes
    class MemberInPlanarAssemblyDirectionalComparer : IComparer<Member>
    {
        /// <summary>
        /// Gets sets the primary direction
        /// </summary>
        public Vector2d PrimaryDirection { get; set; }
        /// <summary>
        /// Gets sets the secondary direction
        /// </summary>
        public Vector2d SecondaryDirection { get; set; }

        /// <summary>
        /// Point along the members' axes
        /// </summary>
        public double AxisEvaluationParameter { get; set; } = 0.5;




        /// <summary>
        /// Initializes a new instance of the <see cref="MemberInPlanarAssemblyDirectionalComparer"/> class.
        /// </summary>
        /// <param name="primaryDirection">The primary direction.</param>
        /// <param name="secondaryDirection">The secondary direction.</param>
        public MemberInPlanarAssemblyDirectionalComparer(Vector2d primaryDirection, Vector2d secondaryDirection) : this(primaryDirection, secondaryDirection, 0.5)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberInPlanarAssemblyDirectionalComparer"/> class.
        /// </summary>
        /// <param name="primaryDirection">The primary direction.</param>
        /// <param name="secondaryDirection">The secondary direction.</param>
        /// <param name="axisEvaluationParameter">The parameter to evaluate the member's midpoint.</param>
        public MemberInPlanarAssemblyDirectionalComparer(Vector2d primaryDirection, Vector2d secondaryDirection, double axisEvaluationParameter)
        {
            this.PrimaryDirection = primaryDirection;
            this.SecondaryDirection = secondaryDirection;
            this.AxisEvaluationParameter = axisEvaluationParameter;
        }

        /// <summary>
        /// Compares members x and y based on a Primary and Secondary Direction
        /// </summary>
        /// <remarks>
        /// Returns a signed integer value
        /// </remarks>
        /// <param name="x">The first member.</param>
        /// <param name="y">The second member.</param>
        /// <returns>Returns a signed integer value.</returns>
        public int Compare(Member x, Member y)
        {
            // Planar coordinates only have meaning within one assembly's plane, so members from
            // different assemblies are rejected.
            if(x.AssemblyId != y.AssemblyId)
            {
                throw new ArgumentException("Cannot use MemberInPlanarAssemblyDirectionalComparer to compare members in different assemblies");
            }
            if(!(x.Assembly is PlanarAssembly assembly))
            {
                throw new Exception("Cannot use MemberInPlanarAssemblyDirectionalComparer to compare members that are not in a planar assembly");
            }
            // As in the 3D comparer, the tolerance is the largest of the distance tolerance and
            // half of each member's height.
            List<double> tolerances = new List<double>() { RenraNexProject.ActiveProject.DistanceTolerance };
            if (x.MemberType != null)
                tolerances.Add(x.MemberType.Height / 2);
            if (y.MemberType != null)
                tolerances.Add(y.MemberType.Height/2);
            double tol = tolerances.Max();

            //From base
            var pXFromBase = Point2d.Project3DPointTo2DPlaneSpace(x.AnalyticalAxis.PointAtParameter(this.AxisEvaluationParameter), assembly.Plane);
            var pYFromBase = Point2d.Project3DPointTo2DPlaneSpace(y.AnalyticalAxis.PointAtParameter(this.AxisEvaluationParameter), assembly.Plane);

            double coordXDotX = pXFromBase.Dot(this.PrimaryDirection);
            double coordYDotX = pYFromBase.Dot(this.PrimaryDirection);

            //tolerance
            double resx = (coordXDotX - coordYDotX);
            // A gap within the tolerance counts as a tie along the primary direction and passes
            // the decision to the secondary direction.
            if (Math.Abs(resx) > tol)
            {
                return Math.Sign(resx);
            }

            double coordXDotY = pXFromBase.Dot(this.SecondaryDirection);
            double coordYDotY = pYFromBase.Dot(this.SecondaryDirection);


            //tolerance
            double resy = (coordXDotY - coordYDotY);
            if(Math.Abs(resy) > tol)
            {
                return Math.Sign(resy);
            }

            // Members within tolerance on both in-plane axes are treated as equal; as the class
            // note says, this equality is not transitive.
            return 0;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Projects;
using STUDIO.Core.Geometry;

namespace RenraNex.Members.Comparers
{
    /// <summary>
    /// Compares two members based on their position along a primary direction, then a secondary direction
    /// </summary>
    public class MemberDirectionalComparer : IComparer<Member> 
    {
        /// <summary>
        /// Gets sets the primary direction
        /// </summary>
        public Triple PrimaryDirection { get; set; }
        /// <summary>
        /// Gets sets the secondary direction
        /// </summary>
        public Triple SecondaryDirection { get; set; }

        /// <summary>
        /// Point along the members' axes
        /// </summary>
        public double AxisEvaluationParameter { get; set; } = 0.5;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberDirectionalComparer"/> class.
        /// </summary>
        /// <param name="primaryDirection">The primary direction.</param>
        /// <param name="secondaryDirection">The secondary direction.</param>
        public MemberDirectionalComparer(Triple primaryDirection, Triple secondaryDirection) : this(primaryDirection, secondaryDirection, 0.5)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberDirectionalComparer"/> class.
        /// </summary>
        /// <param name="primaryDirection">The primary direction.</param>
        /// <param name="secondaryDirection">The secondary direction.</param>
        /// <param name="axisEvaluationParameter">The parameter to evaluate the member's midpoint.</param>
        public MemberDirectionalComparer(Triple primaryDirection, Triple secondaryDirection, double axisEvaluationParameter)
        {
            this.PrimaryDirection = primaryDirection;
            this.SecondaryDirection = secondaryDirection;
            this.AxisEvaluationParameter = axisEvaluationParameter;
        }

        /// <summary>
        /// Compares members x and y based on a Primary and Secondary Direction
        /// </summary>
        /// <param name="x">The first member.</param>
        /// <param name="y">The second member.</param>
        /// <returns>Returns a signed integer value.</returns>
        public int Compare(Member x, Member y)
        {
            // The tolerance is the largest of the project distance tolerance and half of each
            // member's height, so two members whose centres lie within one member depth of each
            // other count as level. For example, a tolerance of 0.01 with heights 3.5 and 5.5
            // gives 2.75.
            List<double> tolerances = new List<double>() { RenraNexProject.ActiveProject.DistanceTolerance };
            if (x.MemberType != null)
                tolerances.Add(x.MemberType.Height / 2);
            if (y.MemberType != null)
                tolerances.Add(y.MemberType.Height / 2);
            double tol = tolerances.Max();

            // Both members are sampled at the same axis parameter; the default 0.5 gives each
            // member's midpoint.
            var pXFromBase = x.AnalyticalAxis.PointAtParameter(this.AxisEvaluationParameter);
            var pYFromBase = y.AnalyticalAxis.PointAtParameter(this.AxisEvaluationParameter);

            double coordXDotX = pXFromBase.Dot(this.PrimaryDirection);
            double coordYDotX = pYFromBase.Dot(this.PrimaryDirection);

            //tolerance
            double resx = (coordXDotX - coordYDotX);
            // Only a gap wider than the tolerance decides the order; smaller gaps fall through to
            // the secondary direction.
            if (Math.Abs(resx) > tol)
            {
                return Math.Sign(resx);
            }

            // The secondary direction is consulted only when the members tie along the primary
            // direction.
            double coordXDotY = pXFromBase.Dot(this.SecondaryDirection);
            double coordYDotY = pYFromBase.Dot(this.SecondaryDirection);

            //tolerance
            double resy = (coordXDotY - coordYDotY);
            if (Math.Abs(resy) > tol)
            {
                return Math.Sign(resy);
            }

            // Members within tolerance on both axes are treated as equal. Such ties are not
            // transitive, since a~b and b~c do not give a~c, so a sort over closely packed members
            // may not be stable.
            return 0;
        }
    }
}

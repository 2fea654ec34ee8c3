using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Comparers;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Comparers;
using System.Text.Json.Serialization;

namespace RenraNex.Comparers.Members
{
    /// <summary>
    /// Class to compare two <see cref="Member"/>s based on their position relative to a given primary and secondary direction in the context of their <see cref="IPlanarAssembly.Plane"/>.
    /// Members that are further along the primary direction are considered higher.
    /// If the distance along the primary inbetween two members is within a heuristic tolerance, the secondary direction is used to compare them.
    /// It is evaluated at the middle of the <see cref="Member.Axis"/> of the two <see cref="Member"/>s.
    /// Use this to consistently order <see cref="Member"/>s of an <see cref="IPlanarAssembly"/> for example.
    /// </summary>    
    internal class MemberInPlanarAssemblyDirectionalComparer : IComparer<Member>
    {

        /// <summary>
        /// The primary direction to compare the <see cref="Member"/>s.
        /// The midpoint of a <see cref="Member"/> projected onto its <see cref="IPlanarAssembly.Plane"/> is projected onto this direction for comparison.
        /// </summary>
        public Vector2d PrimaryDirection { get; set; }

        /// <summary>
        /// The secondary direction to compare the <see cref="Member"/>s.
        /// If the primary direction is not conclusive, the secondary direction is used to compare the <see cref="Member"/>s.
        /// </summary>
        public Vector2d SecondaryDirection { get; set; }

        /// <summary>
        /// The parameter at which the <see cref="Member.Axis"/> is evaluated to determine its position.
        /// </summary>
        public double AxisEvaluationParameter { get; set; } = .5;


        public MemberInPlanarAssemblyDirectionalComparer(Vector2d primaryDirection, Vector2d secondaryDirection) : this(primaryDirection, secondaryDirection, .5) { }

        public MemberInPlanarAssemblyDirectionalComparer(Vector2d primaryDirection, Vector2d secondaryDirection, double axisEvaluationParameter)
        {
            PrimaryDirection = primaryDirection;
            SecondaryDirection = secondaryDirection;
            AxisEvaluationParameter = axisEvaluationParameter;
        }

        public int Compare(Member x, Member y)
        {

            // Both members have to be in the same assembly, and it must be planar, because
            // positions are measured in that assembly's plane.
            if (x.AssemblyId != y.AssemblyId)
                throw new ArgumentException("Cannot use MemberInPlanarAssemblyDirectionalComparer to compare members in different assemblies");

            if (x.Assembly is not IPlanarAssembly planarAssembly)
                throw new Exception("Cannot use MemberInPlanarAssemblyDirectionalComparer to compare members that are not in a planar assembly");


            /// in case the profiles are very close in their "priority" but not quite the same (e.g. some rounding error appearing at the Precision.Eps scale
            /// we want to consider this as a tie and then compare the next property


            /// we need to be careful to use the following as heuristic approach.
            /// it is not a tolerance to compare distances but rather, as soon as to profiles are so close in distance, meaning ConnectionTolerance, that there start to be errors,
            /// we want to compare the next property to avoid strange behaviors
            /// due to rounding issues


            var heuristicTolerance = new List<double>()
            {
                RenraNexProject.ActiveProject.DistanceTolerance //at least connection tolerance should surely be > heuristic tolerance

            };

            //connection tolerance might the smaller, so this should make sure that we have no strange behaviors anyway.
            if (x.MemberType != null) heuristicTolerance.Add(x.MemberType.Height / 2);
            if (y.MemberType != null) heuristicTolerance.Add(y.MemberType.Height / 2);

            // The tolerance is the largest of the project distance tolerance and half of each
            // member's height, e.g. heights 140 and 90 with tolerance 1 give 70. Members whose
            // centers are closer than that along a direction are treated as tied on it.
            var tolerance = heuristicTolerance.Max();

            // Points are taken at AxisEvaluationParameter, which is .5 unless a caller sets it,
            // then turned into the assembly plane's 2D coordinates before being projected onto the
            // 2D directions.
            var pointX = x.Axis.Analytical.PointAtParameter(AxisEvaluationParameter).To2d(planarAssembly.Plane);
            var pointY = y.Axis.Analytical.PointAtParameter(AxisEvaluationParameter).To2d(planarAssembly.Plane);


            var xDistanceToStartPointAlongPrimaryDirection = pointX.Dot(PrimaryDirection);
            var yDistanceToStartPointAlongPrimaryDirection = pointY.Dot(PrimaryDirection);

            var diff = xDistanceToStartPointAlongPrimaryDirection - yDistanceToStartPointAlongPrimaryDirection;
            // Primary direction decides first. A tie within the tolerance falls to the secondary
            // direction, and a tie on both returns 0.
            if (Math.Abs(diff) > tolerance)
                return Math.Sign(diff);


            var xDistanceToStartPointAlongSecondaryDirection = pointX.Dot(SecondaryDirection);
            var yDistanceToStartPointAlongSecondaryDirection = pointY.Dot(SecondaryDirection);


            var diff2 = xDistanceToStartPointAlongSecondaryDirection - yDistanceToStartPointAlongSecondaryDirection;
            if (Math.Abs(diff2) > tolerance)
                return Math.Sign(diff2);


            return 0;
        }
    }
}

using System;
using System.Collections.Generic;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Comparers;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Comparers;
using System.Text.Json.Serialization;

namespace RenraNex.Comparers.Members
{
    /// <summary>
    /// Class to compare two <see cref="Member"/>s based on their position relative to a given primary and secondary direction.
    /// Members that are further along the primary direction are considered "better". If the distance along the primary inbetween two members is within Tolerance, the secondary direction is used to compare them.
    /// It is evaluated at the middle of the <see cref="Member.Axis"/> of the two <see cref="Member"/>s.
    /// Use this to consistently order <see cref="Member"/>s of an <see cref="RenraNex.Assemblies.IPlanarAssembly"/> for example.
    /// </summary>    
    public class MemberDirectionalComparer : IComparer<Member>
    {
        /// <summary>
        /// The primary direction to compare the <see cref="Member"/>s.
        /// The midpoint of a <see cref="Member"/> is projected onto this direction for comparison.
        /// </summary>
        public Vector3d PrimaryDirection { get; set; }

        /// <summary>
        /// The secondary direction to compare the <see cref="Member"/>s.
        /// If the primary direction is not conclusive, the secondary direction is used to compare the <see cref="Member"/>s.
        /// </summary>
        public Vector3d SecondaryDirection { get; set; }

        /// <summary>
        /// The parameter at which the <see cref="Member.Axis"/> is evaluated to determine its position.
        /// the point of the axis of the <see cref="Member"/>s is is projected onto the primary and secondary directions.
        /// </summary>
        public double AxisEvaluationParameter { get; set; }

        /// <summary>
        /// The tolerance to compare the projections of the <see cref="Member.Axis"/> (specifically the <see cref="AxisEvaluationParameter"/>) of the <see cref="Member"/>s onto the <see cref="PrimaryDirection"/> and <see cref="SecondaryDirection"/>.
        /// </summary>
        public double Tolerance { get; set; }


        public MemberDirectionalComparer(Vector3d primaryDirection, Vector3d secondaryDirection, double? axisEvaluationParameter = null, double? tolerance = null)
        {
            PrimaryDirection = primaryDirection;
            SecondaryDirection = secondaryDirection;
            AxisEvaluationParameter = axisEvaluationParameter ?? .5;
            // Without a tolerance the active project's distance tolerance is read at construction,
            // so a project must be active by then.
            Tolerance = tolerance ?? RenraNexProject.ActiveProject.DistanceTolerance;
        }

        /// <summary>
        /// Members are compared at a point on their axis; nulls are not handled.
        /// </summary>
        public int Compare(Member x, Member y)
        {
            var pointX = x.Axis.Analytical.PointAtParameter(AxisEvaluationParameter);
            var pointY = y.Axis.Analytical.PointAtParameter(AxisEvaluationParameter);


            // These are world-space dot products, so their difference is the separation along the
            // direction only when the direction has unit length; a longer vector scales the
            // difference against Tolerance.
            var xDistanceToStartPointAlongPrimaryDirection = pointX.Dot(PrimaryDirection);
            var yDistanceToStartPointAlongPrimaryDirection = pointY.Dot(PrimaryDirection);

            var diff = xDistanceToStartPointAlongPrimaryDirection - yDistanceToStartPointAlongPrimaryDirection;
            // Only a clear difference along the primary direction decides the order. Closer pairs
            // fall through to the secondary direction, and when both are within Tolerance the
            // result is 0.
            if (Math.Abs(diff) > Tolerance)
                return Math.Sign(diff);


            var xDistanceToStartPointAlongSecondaryDirection = pointX.Dot(SecondaryDirection);
            var yDistanceToStartPointAlongSecondaryDirection = pointY.Dot(SecondaryDirection);


            var diff2 = xDistanceToStartPointAlongSecondaryDirection - yDistanceToStartPointAlongSecondaryDirection;
            if (Math.Abs(diff2) > Tolerance)
                return Math.Sign(diff2);


            return 0;

        }
    }
}

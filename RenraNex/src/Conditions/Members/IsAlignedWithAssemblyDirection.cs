using RenraNex.Assemblies;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System;

namespace RenraNex.Conditions.Members
{
    /// <summary>
    /// Condition to check whether a member runs parallel to a certain direction given in local 2d
    /// coordinates.
    /// </summary>
    [System.Serializable]
    public class IsAlignedWithAssemblyDirection : Condition<Member>
    {
        /// <summary>
        /// Direction in local 2d plane coordinates to check for.
        /// </summary>
        public Vector3d Direction { get; set; }

        /// <summary>
        /// Enables checking for the reverse.
        /// </summary>
        public bool AcceptReverse { get; set; }

        /// <summary>
        /// The check agnles must fall within the domain
        /// [AngleRange.T0, AngleRange.T1]
        /// </summary>
        public Domain AngleRange { get; set; } = new Domain(-0.01, 0.01);

        /// <inheritdoc/>
        [System.Text.Json.Serialization.JsonConstructor]
        public IsAlignedWithAssemblyDirection(Vector3d direction, bool acceptReverse, Domain angleRange)
        {
            Direction = direction;
            AcceptReverse = acceptReverse;
            AngleRange = angleRange;
        }

        /// <inheritdoc/>
        public IsAlignedWithAssemblyDirection(Vector3d direction, bool acceptReverse)
        {
            Direction = direction;
            AcceptReverse = acceptReverse;
        }

        /// <inheritdoc/>
        public override bool Check(Member member)
        {
            // Members outside a planar assembly never pass, as the direction is given in the
            // assembly plane.
            if (!(member.Assembly is IPlanarAssembly assembly))
                return false;

            Vector3d globalDirection = assembly.Plane.Orient(Direction);

            // Only the straight line from start to end is used, so a bent axis is judged by its
            // chord.
            Vector3d direction = new Line(member.Axis.Start, member.Axis.End).Direction.Normalized();
            // The smaller of the two angles makes the result not depend on argument order.
            double angle = Math.Min(globalDirection.AngleTo(direction), direction.AngleTo(globalDirection));
            double result = AngleRange.TestNumberInclusion(angle);
            // Only a positive result counts as inside the range; zero and negative are treated as
            // outside.
            if (result > 0)
                return true;

            if (AcceptReverse)
            {
                // The reverse direction is tested only when the forward test fails.
                direction = direction.Reverse();
                angle = Math.Min(globalDirection.AngleTo(direction), direction.AngleTo(globalDirection));
                result = AngleRange.TestNumberInclusion(angle);
                if (result > 0)
                    return true;
            }

            return false;
        }
    }
}

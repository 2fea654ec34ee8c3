/*
 * Places a single punch at a point that a subclass computes from an enum location. The location's
 * parameter on the member axis is shifted by Offset and snapped to the member ends when it falls
 * just outside them. Point is serialized as the enum name.
 */
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.DetailGenerators
{
    public abstract class PointOperationGeneratorBase<T> : OperationGenerator where T : Enum
    {
        protected abstract Point3d GetPointAt(T location, Member member, Connection connection, double tolerance);


        [JsonConverter(typeof(JsonStringEnumConverter))]
        public T Point { get; set; }

        public double Offset { get; set; }

        public PointOperationGeneratorBase(string operationName, T point, 
            ICondition<MemberConnectionPair> condition)
            :base(operationName, condition)
        {
            Point = point;
        }

        protected override List<double> GetOpLocations(Member member, Connection connection)
        {
            var tolerance = RenraNexProject.ActiveProject.DistanceTolerance;
            var pt = GetPointAt(Point, member, connection, tolerance);
            // A location that cannot be found yields no punch rather than an error.
            if (pt == null)
                return new List<double>();

            // Offset is a length, so it is divided by the member length to become a parameter
            // shift. Example: length 1000, point at 0.25 and Offset 50 give 0.30.
            var param = member.Axis.ParameterAtPoint(pt) + Offset / member.Length;
            var normalizedParam = ClampParam(member, param, tolerance);
            return new List<double> { normalizedParam };
        }

        /// <summary>
        /// Snaps to 0 or 1 only when the overshoot is within tolerance. Example: with length 1000
        /// and tolerance 1, the limit is 0.001, so -0.0005 becomes 0 while -0.002 and 1.002 stay as
        /// they are.
        /// </summary>
        private double ClampParam(Member member, double t, double tolerance)
        {
            var normalizedTol = tolerance / member.Length;
            if (t < 0 && Math.Abs(t) <= normalizedTol)
                return 0;
            if (t > 1 && Math.Abs(t - 1) <= normalizedTol)
                return 1;
            return t;
        }

        /// <summary>
        /// Offset is the only length in this class; the enum location does not scale.
        /// </summary>
        public override void Scale(double factor)
        {
            Offset *= factor;
            base.Scale(factor);
        }
    }
}

/*
 * Places one punch at a point chosen by a YYPoint location. The point comes from YYPointHelper,
 * and the base class then moves it along the member by Offset and snaps it to a member end when it
 * is within tolerance.
 */
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.DetailGenerators
{
    /// <summary>
    /// Places a single punch at a point chosen by a YYPoint location.
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(PointOperationGenerator), "RenraNex.Connections.DetailGenerators.PointOperationGenerator")]
    public class PointOperationGenerator : PointOperationGeneratorBase<YYPoint>
    {
        /// <summary>
        /// Offset is not a constructor argument, so it starts at 0 until set through the property.
        /// </summary>
        public PointOperationGenerator(string operationName, YYPoint point, 
            ICondition<MemberConnectionPair> condition)
            : base(operationName, point, condition) {}

        /// <summary>
        /// A null point from the helper makes the base return an empty list, so no punch is placed.
        /// </summary>
        protected override Point3d GetPointAt(YYPoint location, Member member, Connection connection, double tolerance)
            => YYPointHelper.GetPointAt(location, member, connection, tolerance);
    }
}

/*
 * Places one punch at a corner, end or overlap point found from this member's and the other
 * member's cross sections by XXPointHelper. The base class then applies Offset and snaps the point
 * to a member end within tolerance.
 */
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Utility;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.DetailGenerators
{
    /// <summary>
    /// Places a single punch at a point defined by two members' cross sections.
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(XXPointOperationGenerator), "RenraNex.Connections.DetailGenerators.XXPointOperationGenerator")]
    public class XXPointOperationGenerator : PointOperationGeneratorBase<XXPoint>
    {
        /// <summary>
        /// Offset starts at 0 here and is set afterwards through the property.
        /// </summary>
        public XXPointOperationGenerator(string operationName, XXPoint point, 
            ICondition<MemberConnectionPair> condition) 
            : base(operationName, point, condition) { }

        /// <summary>
        /// XXPointHelper throws NotImplementedException for an XXPoint value it has no case for, so
        /// generation fails rather than skipping the punch.
        /// </summary>
        protected override Point3d GetPointAt(XXPoint location, Member member, Connection connection, double tolerance)
            => XXPointHelper.GetPointAt(location, member, connection, tolerance);
    }
}

/*
 * Concrete series generator whose start and end locations are XXPoint values, so each end of the
 * row is placed by a corner, end or overlap point of the two members. The JSON attribute gives it
 * a full-name discriminator for polymorphic serialization.
 */
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.DetailGenerators
{
    [Serializable]
    [JsonDerivedType(typeof(XXSeriesOperationGenerator), "RenraNex.Connections.DetailGenerators.XXSeriesOperationGenerator")]
    public class XXSeriesOperationGenerator : SeriesOperationGeneratorBase<XXPoint>
    {
        public XXSeriesOperationGenerator(string operationName, XXPoint start, XXPoint end, double startOffset, double endOffset, double overlap, ICondition<MemberConnectionPair> condition) : base(operationName, start, end, startOffset, endOffset, overlap, condition) { }

        /// <summary>
        /// Point lookup is delegated entirely to XXPointHelper.
        /// </summary>
        protected override Point3d GetPointAt(XXPoint location, Member member, Connection connection, double tolerance)
            => XXPointHelper.GetPointAt(location, member, connection, tolerance);
    }
}

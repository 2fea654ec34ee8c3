/*
 * Concrete series generator whose start and end locations are YYPoint values. The JSON attribute
 * gives it a full-name discriminator for polymorphic serialization.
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
    [JsonDerivedType(typeof(SeriesOperationGenerator), "RenraNex.Connections.DetailGenerators.SeriesOperationGenerator")]
    public class SeriesOperationGenerator : SeriesOperationGeneratorBase<YYPoint>
    {
        public SeriesOperationGenerator(string operationName, YYPoint start, YYPoint end, double startOffset, double endOffset, double overlap, ICondition<MemberConnectionPair> condition) : base(operationName, start, end, startOffset, endOffset, overlap, condition) { }
        /// <summary>
        /// Point lookup is delegated entirely to YYPointHelper.
        /// </summary>
        protected override Point3d GetPointAt(YYPoint location, Member member, Connection connection, double tolerance)
            => YYPointHelper.GetPointAt(location, member, connection, tolerance);
    }
}

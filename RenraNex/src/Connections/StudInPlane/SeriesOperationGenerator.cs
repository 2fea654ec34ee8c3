/*
 * Generates a row of stud operations along a member between two locations derived from a
 * connection. CreateOperations resolves the named operation from the member's stud machine.
 * GetOperationDomain turns the Start and End locations into a range of distances along the axis,
 * widened by the offsets and clamped near the member ends. GetSeriesLocations then spreads enough
 * operation centres over that range to cover it with the requested overlap. Any missing piece
 * yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using RenraNex.Members;
using RenraNex.Connections.OperationGenerators.Conditions;
using RenraNex.Operations;
using RenraNex.Projects;
using STUDIO.Core.Geometry;

namespace RenraNex.Connections.StudInPlane
{
    [Serializable]
    [JsonDerivedType(typeof(SeriesOperationGenerator), "RenraNex.Connections.StudInPlane.SeriesOperationGenerator")]
    public class SeriesOperationGenerator : SingleMemberConditionalOperationGenerator
    {

        /// <summary>
        /// How far an operation may reach past either member end; default 2 in the model's length
        /// units.
        /// </summary>
        public double AllowedWaste { get; set; } = 2;

        [JsonConverter(typeof(JsonStringEnumConverter))]
        public StudInPlaneLocation Start { get; set; }

        [JsonConverter(typeof(JsonStringEnumConverter))]
        public StudInPlaneLocation End { get; set; }

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        public double Overlap { get; set; }

        public SeriesOperationGenerator(string operationName, StudInPlaneLocation start, StudInPlaneLocation end, double startOffset, double endOffset, double overlap, IEnumerable<IConnectionOperationCondition> conditions)
        {
            OperationName = operationName;
            Start = start;
            End = end;
            StartOffset = startOffset;
            EndOffset = endOffset;
            Overlap = overlap;
            Conditions = conditions.ToList();
        }
        [JsonConstructor]
        public SeriesOperationGenerator() { }


        #region IConnectionOperationGenerator
        protected override List<IOperation> CreateOperations(Member member, Connection connection)
        {
            var operations = new List<IOperation>();

            if (member == null) throw new ArgumentNullException(nameof(member));
            if (connection == null) throw new ArgumentNullException(nameof(connection));

            //Get the operation prototype
            if (member.MemberType is not StudMemberType studMemberType) return operations;
            // Members whose type is not a stud type, stud types without a machine, and names the
            // machine does not know all produce an empty list.
            if (studMemberType.StudMachine == null) return operations;
            var operationType = studMemberType.StudMachine.GetOperation(OperationName);
            if (operationType == null) return operations;

            //Get the domain of the series
            var operationLength = operationType.GetLength();
            // The operation length is passed along so the domain can be fitted to at least one
            // operation near the member ends.
            var domain = GetOperationDomain(member, connection, operationLength);
            if (domain == null) return operations;

            //Create a series of operations
            var locations = GetSeriesLocations(domain, operationLength);

            // Each location is an operation centre, and a new StudOperation of the resolved type
            // is made for each.
            return new List<IOperation>(locations.Select(l => new StudOperation(operationType, l)));
        }

        protected virtual Domain GetOperationDomain(Member member, Connection connection, double operationLength)
        {
            var start = StudInPlaneNormalConnectionType.GetPointAt(Start, member, connection);
            var end = StudInPlaneNormalConnectionType.GetPointAt(End, member, connection);

            //make sure the points are not null
            if (start == null || end == null) return null;

            // Both reference points become distances along the axis, e.g. parameter 0.1 on a
            // 3000-long axis gives 300.
            var startParameter = member.Axis.ParameterAtPoint(start) * member.Axis.Length;
            var endParameter = member.Axis.ParameterAtPoint(end) * member.Axis.Length;

            var initialDomain = new Domain(new[] { startParameter, endParameter });
            // Offsets push the range outward: StartOffset lowers the start and EndOffset raises
            // the end.
            initialDomain.Start -= StartOffset;
            initialDomain.End += EndOffset;

            // Clamps the range to the member length extended by whichever is smaller, AllowedWaste
            // or half an operation. With waste 2 and operation length 50, the start stays ≥ −2 and
            // the end ≤ Length + 2.
            initialDomain.Start = (new[] { initialDomain.Start, -AllowedWaste, -operationLength / 2 }).Max();
            initialDomain.End = (new[] { initialDomain.End, member.Axis.Length+ AllowedWaste, member.Axis.Length+operationLength / 2 }).Min();

            var tolerance = RenraNexProject.ActiveProject.DistanceTolerance;

            // A clamped range shorter than one operation is refitted only if it touches a member
            // end. Touching both ends gives the full member. Touching only the start gives exactly
            // one operation length from −waste, e.g. −2 to 48. Touching only the end mirrors that
            // at Length + waste. Otherwise the short range stays and gets one centred operation.
            if (initialDomain.Size < operationLength)
            {
                // Capped at half an operation so an end operation never overhangs by more than
                // half its length.
                var allowedWaste = Math.Min(AllowedWaste, operationLength / 2);
                var trimStartFlag = (initialDomain.Start <= -allowedWaste + tolerance);
                var trimEndFlag = (initialDomain.End >= member.Axis.Length + allowedWaste - tolerance);

                if (trimStartFlag && trimEndFlag)
                {
                    initialDomain = new Domain(0, member.Axis.Length);
                }
                else if (trimStartFlag)
                {
                    initialDomain = new Domain(-allowedWaste, operationLength - allowedWaste);
                }
                else if (trimEndFlag)
                {
                    var endPoint = member.Axis.Length + allowedWaste;
                    initialDomain = new Domain(endPoint - operationLength, endPoint);
                }
            }

            return initialDomain;
        }

        private double[] GetSeriesLocations(Domain domain, double operationLength)
        {
            var start = domain.Min;
            var end = domain.Max;

            // Calculate the number of segments needed
            int numSegments = (int)Math.Ceiling((end - start - Overlap) / (operationLength - Overlap));
            //if the operationLenght is about the same size as the domain length than only 1.
            if (domain.Size <= operationLength + RenraNexProject.ActiveProject.DistanceTolerance)
            {
                // A range no longer than one operation plus tolerance always gets a single
                // operation, whatever the formula gave.
                numSegments = 1;
            }

            // Calculate the starting point for the first segment
            double adjustedStart = start + operationLength / 2;

            // Generate the positions of the segments
            if (numSegments < 2)
            {
                // If only one segment is needed, place it at the midpoint
                return new double[] { (start + end) / 2 };
            }
            else
            {
                // Calculate the spacing between segments
                double spacing = (end - (operationLength / 2) - adjustedStart) / (numSegments - 1);

                // Generate the positions
                double[] positions = new double[numSegments];
                // Centres are evenly spaced so the first and last operations sit flush with the
                // range ends. For the 0 to 300 example, spacing is 200 / 3 ≈ 66.7, giving centres
                // 50, 116.7, 183.3 and 250, with an actual overlap of about 33.3.
                for (int i = 0; i < numSegments; i++)
                {
                    positions[i] = adjustedStart + i * spacing;
                }

                return positions;
            }
        }
        #endregion

        /// <summary>
        /// Only the length settings are scaled; the Start and End locations are left as they are.
        /// </summary>
        public override void Scale(double factor)
        {
            StartOffset *= factor;
            EndOffset *= factor;
            Overlap *= factor;
            AllowedWaste *= factor;
        }
    }
}

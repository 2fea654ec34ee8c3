/*
 * Fills a stretch of a member axis with a row of equal punches. The stretch runs between two
 * points a subclass computes from enum locations. GetOpLocations turns the operation's length into
 * a parameter fraction, and GetOperationDomain builds the stretch, widens it by the offsets and
 * clamps it near the member ends. GetSeriesLocations then spaces enough punches across the stretch
 * to cover it, with neighbours sharing Overlap.
 */
using RenraNex.Conditions.MemberConnection;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.DetailGenerators
{
    public abstract class SeriesOperationGeneratorBase<T> : OperationGenerator where T : Enum
    {
        protected abstract Point3d GetPointAt(T location, Member member, Connection connection, double tolerance);

        [JsonConverter(typeof(JsonStringEnumConverter))]
        public T Start { get; set; }
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public T End { get; set; }

        public double StartOffset { get; set; }
        public double EndOffset { get; set; }
        public double Overlap { get; set; }

        /// <summary>
        /// Extra room after head/tail operations, before starting these operations.
        /// </summary>
        public double AllowedWaste { get; set; } = 2.0;

        public SeriesOperationGeneratorBase(string operationName, 
            T start, T end, double startOffset, double endOffset, 
            double overlap, ICondition<MemberConnectionPair> condition) :
            base(operationName, condition)
        {
            Start = start;
            End = end;
            StartOffset = startOffset;
            EndOffset = endOffset;
            Overlap = overlap;
        }

        protected override List<double> GetOpLocations(Member member, Connection connection)
        {
            if (!(member.MemberType?.Machine is IPunchMachine1d punchMachine))
                return new List<double>();

            var op = punchMachine.GetOperation(OperationName);
            if (op == null)
                return new List<double>();

            // Every later calculation works in parameters from 0 to 1, so lengths are divided by
            // the member length. Example: a 40 op on a 1000 member gives 0.04.
            var normalizedLength = op.GetLength() / member.Length;
            var domain = GetOperationDomain(member, connection, normalizedLength);
            if (domain == null)
                return new List<double>();

            return GetSeriesLocations(member, domain, normalizedLength);
        }

        protected virtual Domain GetOperationDomain(Member member, Connection connection,
            double normalizedOperationLength)
        {
            // Takes the tolerance from the connection, whereas the point generator and
            // GetSeriesLocations read it from the active project.
            var tolerance = connection.DistanceTolerance;

            //Validate operation points
            var ptA = GetPointAt(Start, member, connection, tolerance);
            var ptB = GetPointAt(End, member, connection, tolerance);
            if (ptA == null || ptB == null)
                return null;

            // Parameters of the two end points on the member axis; a null from either lookup stops
            // the series earlier.
            double a = member.Axis.ParameterAtPoint(ptA), b = member.Axis.ParameterAtPoint(ptB);

            var result = new Domain(new[] { a, b });
            var normalizedWaste = AllowedWaste / member.Length;
            double start = StartOffset / member.Length, end = EndOffset / member.Length;

            // StartOffset pushes the start back and EndOffset pushes the end forward, both as
            // parameter fractions.
            result.Start -= start;
            result.End += end;
            //Don't expand more than:
            // - allowed waste
            // - a region as big as the operation length
            result.Start = new[] { result.Start, -normalizedWaste, -normalizedOperationLength / 2 }.Max();
            result.End = new[] { result.End, 1 + normalizedWaste, 1 + normalizedOperationLength / 2 }.Min();

            //Handle case where operation length is too short to reach along the member
            //-> center it
            var tol = tolerance / member.Length;
            // This branch handles a stretch shorter than one operation: it is made exactly one
            // operation long when it touches an end limit, and it is left unchanged when it
            // touches neither end.
            if (result.Size < normalizedOperationLength)
            {
                //How much we're allowed to expand if our field could be as big as an op length.
                var wasteH = Math.Min(normalizedWaste, normalizedOperationLength / 2);
                // The flags test whether the stretch reaches, within tolerance, the clamped limit
                // at that end.
                var atStart = result.Start <= -wasteH + tol;
                var atEnd = result.End >= 1 + wasteH - tol;
                var all = atStart && atEnd;

                // When both ends are reached, the stretch becomes the whole member, from 0 to 1.
                if (all)
                    result = new Domain(0, 1);

                else if(atStart)
                    result = new Domain(-wasteH, normalizedOperationLength - wasteH);

                else if(atEnd)
                {
                    double e = 1 + wasteH;
                    result = new Domain(e - normalizedOperationLength, e);
                }
            }

            return result;

        }

        private List<double> GetSeriesLocations(Member member, Domain domain, 
            double normalizedOperationLength)
        {
            double min = domain.Min, max = domain.Max;
            double overlap = Overlap / member.Length;

            //Operation count based on a formula
            int n = (int)Math.Ceiling((max - min - overlap) / (normalizedOperationLength - overlap));
            //Snap to 1 if the domain is close.
            var tol = RenraNexProject.ActiveProject.DistanceTolerance / member.Length;
            // A stretch no longer than one operation plus tolerance always gets a single punch,
            // even if the formula gives a different count.
            if (domain.Size <= normalizedOperationLength + tol)
                n = 1;

            //If only 1, center the domain
            var firstOp = min + normalizedOperationLength / 2.0;
            // A single punch goes at the middle of the stretch.
            if (n < 2)
                return new List<double> { (min + max) / 2.0 };

            //Otherwise, distribute
            var spacing = (max - normalizedOperationLength / 2 - firstOp) / (n - 1);

            var ops = new List<double>();
            for (int i = 0; i < n; i++)
                ops.Add(firstOp + i * spacing);

            return ops;
        }

        /// <summary>
        /// All stored lengths, including AllowedWaste, scale together so that the series keeps its
        /// proportions.
        /// </summary>
        public override void Scale(double factor)
        {
            StartOffset *= factor;
            EndOffset *= factor;
            Overlap *= factor;

            AllowedWaste *= factor;
            base.Scale(factor);
        }
    }
}

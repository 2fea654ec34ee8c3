using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Connections;
using RenraNex.Operations;

namespace RenraNex.Members
{
    public class SegmentedMemberAxis: IMemberAxis
    {
        public List<MemberSegment> Segments { get; set; }
        public ICurve Analytical { get; }

        [JsonIgnore]
        public double Length => Segments.Sum(s => s.Length);

        [JsonIgnore]
        public Point3d Start => Segments.First().Axis.Start;

        [JsonIgnore]
        public Point3d End => Segments.Last().Axis.End;
        [JsonIgnore]
        public double StartExtension => Segments.First().StartExtension;
        [JsonIgnore]
        public double EndExtension => Segments.Last().EndExtension;

        public SegmentedMemberAxis(ISegmentedCurve curve, Vector3d normalAtStart = null)
        {
            Analytical = curve;
            CreateSegments(
                curve,
                MakeNormalPerpendicular(normalAtStart, curve.DirectionAtParameter(0))
                    ?? GetDefaultNormal(curve.Segments.First()),
                out var segments);
            Segments = segments;
        }

        [JsonConstructor]
        public SegmentedMemberAxis(ICurve analytical, List<MemberSegment> segments)
        {
            Analytical = analytical;
            Segments = segments;
        }

        public SegmentedMemberAxis Duplicate()
        {
            return new SegmentedMemberAxis(Analytical.Duplicate(),
                Segments.Select(s => s.Duplicate()).ToList());
        }

        private static void CreateSegments(ISegmentedCurve analyticalAxis, Vector3d firstSegmentNormal,
            out List<MemberSegment> segments)
        {
            segments = new List<MemberSegment>();
            // Each segment domain is that segment's share of the total length. For example,
            // segments 4 and 6 give domains [0,0.4] and [0.4,1].
            var totalLength = analyticalAxis.Length;
            var length = 0d;

            //create the first segment.
            var t = length / totalLength;
            var normal = firstSegmentNormal;
            var axis = (Line)analyticalAxis.Segments.First().Duplicate();
            length += axis.Length;
            //remap the union domain to the segment
            var t1 = length / totalLength;
            var domain = new Domain(t, t1);
            var firstSegment = new MemberSegment(axis, normal.Duplicate(), 0, domain);
            segments.Add(firstSegment);

            //loop over the other segments
            for (var i = 1; i < analyticalAxis.Segments.Count; i++)
            {
                //update the normal by rotating it around the cross product of the previous tangent and the current tangent
                //previous tangent
                var previousTangent = analyticalAxis.Segments[i - 1].Direction.Normalized();
                //current tangent
                var currentAxis = (Line)analyticalAxis.Segments[i].Duplicate();
                var currentTangent = currentAxis.Direction.Normalized();
                // This carries the normal across each bend. If consecutive tangents are parallel
                // the cross product is zero, so the rotation axis is degenerate.
                var cross = previousTangent.Cross(currentTangent);
                var angle = previousTangent.AngleTo(currentTangent);
                var rotation = STUDIO.Core.Geometry.Transform.CreateRotationAroundVector(cross, angle);
                // The same normal instance is rotated in place at each bend, so every segment gets
                // its own duplicate of it.
                normal.Transform(rotation);
                //update the t values
                var segmentStartT = length / totalLength;
                length += currentAxis.Length;
                var segmentEndT = length / totalLength;
                var segmentDomain = new Domain(segmentStartT, segmentEndT);
                var segment = new MemberSegment(currentAxis, normal.Duplicate(), i,
                    segmentDomain);
                segments.Add(segment);
            }
        }

        /// <summary>
        /// Extensions are cleared on every segment, not only the end segments, before operations
        /// and joints are remapped.
        /// </summary>
        public void Reset(Member member)
        {
            foreach (var segment in Segments)
            {
                segment.SetStartExtension(0);
                segment.SetEndExtension(0);
            }
            UpdateParameterization(member);
        }

        public void UpdateParameterization(Member member)
        {
            //total member length including extensions
            var memberLength = Segments.Sum(s => s.Length);
            var t = 0d;

            //we order them first so that we can dequeue them
            var operations = new Queue<IOperation>(member.Operations.OrderBy(o => o.Location));
            var connections = new Queue<Connection>(member.Connections.OrderBy(o => o.MemberData[member.Id].Parameter));
            //loop through the segments
            for (var i = 0; i < Segments.Count; i++)
            {
                //these t values are correct so we store a copy in order to remap the external member domains
                var oldDomain = Segments[i].Domain;
                var normalizedStart = t / memberLength;
                t += Segments[i].Length;
                var normalizedEnd = t / memberLength;
                var newDomain = new Domain(normalizedStart, normalizedEnd);
                //update the segment domain
                Segments[i].Domain = newDomain;

                //we use a nested loop to update the t value of operations within the segment
                //we peek at the next operation in the queue and check if it is within the segment
                var segmentOperations = new List<IOperation>();
                while (operations.Count > 0
                       && (operations.Peek().Location <= oldDomain.End || i == Segments.Count - 1))
                {
                    //we dequeue the operation and remove it from the queue
                    segmentOperations.Add(operations.Dequeue());
                }

                foreach (var o in segmentOperations)
                {
                    //we remap the t value to the overall member domain
                    var remappedT = oldDomain.RemapValueToParameter(o.Location);
                    var segmentT = Segments[i].GetUpdatedSegmentParameter(remappedT);
                    var newT = newDomain.RemapParameterToValue(segmentT);
                    o.Location = newT;
                }

                //we use a nested loop to update the t value of connections within the segment
                //we peek at the next connection in the queue and check if it is within the segment
                var segmentConnections = new List<Connection>();
                while (connections.Count > 0
                       && (connections.Peek().MemberData[member.Id].Parameter <= oldDomain.End ||
                           i == Segments.Count - 1))
                {
                    //we dequeue the connection and remove it from the queue
                    segmentConnections.Add(connections.Dequeue());
                }

                foreach (var c in segmentConnections)
                {
                    //we remap the t value to the overall member domain
                    var remappedT = oldDomain.RemapValueToParameter(c.MemberData[member.Id].Parameter);
                    var segmentT = Segments[i].GetUpdatedSegmentParameter(remappedT);
                    var newT = newDomain.RemapParameterToValue(segmentT);
                    c.MemberData[member.Id].Parameter = newT;
                }

                //update the segment parameterization
                Segments[i].UpdateParameterization();
            }
        }

        public Box GetBoundingBox(Member member, Plane plane)
        {
            var boxes = Segments.Select(s => s.GetBoundingBox(member, plane));
            return Box.Union(boxes);
        }

        public void Transform(Transform transform)
        {
            Analytical.Transform(transform);
            foreach (var segment in Segments)
            {
                segment.Transform(transform);
            }
        }

        private static Vector3d GetDefaultNormal(Line line)
        {
            var cardinalVectors = new[]
            {
                new Vector3d(0, 0, 1), new Vector3d(0, 1, 0), new Vector3d(1, 0, 0)
            };
            //order the cardinal vectors by the projection of the line direction onto them
            var orderedVectors = cardinalVectors.OrderBy(c => Math.Abs(c.Dot(line.Direction)));
            return orderedVectors.First();
        }

        internal static Vector3d MakeNormalPerpendicular(Vector3d normal, Vector3d tangent)
        {
            if (normal is null || tangent is null)
                return null;

            // Cross products remove the tangential part of the normal. A normal parallel to the
            // tangent gives a zero vector.
            var crossZ = normal.Cross(tangent);
            if (crossZ.Dot(crossZ) == 0)
                return null;
            return tangent.Cross(crossZ).Normalized();
        }

        public Vector3d NormalAt(double parameter)
        {
            return GetSegmentAt(Clamp(parameter)).Normal;
        }

        public Vector3d DirectionAtParameter(double parameter)
        {
            var segment = GetSegmentAt(Clamp(parameter));
            return segment.Direction;
        }

        public double ParameterAtPoint(Point3d point)
        {
            var distances = Segments.Select(s => s.Axis.DistanceTo(point)).ToList();
            var minIndex = distances.IndexOf(distances.Min());
            var segment = Segments[minIndex];
            // The axis parameter is scaled by the segment length to get a distance, then the
            // lengths of earlier segments are added.
            var t = segment.Axis.ParameterAtPoint(point) * segment.Length;
            for (var i = 0; i < minIndex; i++)
            {
                t += Segments[i].Length;
            }

            return t / Length;
        }

        public Point3d PointAtParameter(double parameter)
        {
            //if the parameter is outside the domain, we need to extrapolate
            if (parameter < 0)
            {
                var direction = DirectionAtParameter(0).Reverse();
                // Beyond the ends, the distance is the overshoot multiplied by the full length,
                // measured along the end tangent.
                var extrapolated = Math.Abs(parameter) * Length;
                return Start + direction * extrapolated;
            }
            
            if (parameter > 1)
            {
                var direction = DirectionAtParameter(1);
                var extrapolated = (parameter - 1) * Length;
                return End + direction * extrapolated;
            }
            //otherwise, we can just return the point at the parameter
            var runningT = 0.0;
            int segmentIndex;
            // This walks forward until the target distance falls inside the segment. A parameter
            // of exactly 1 stops at the last segment.
            for(segmentIndex = 0; runningT + Segments[segmentIndex].Length < parameter * Length; runningT += Segments[segmentIndex].Length, segmentIndex++);

            var parameterPerSegment = (parameter - runningT / Length) * Length /
                                      Segments[segmentIndex].Length;

            return Segments[segmentIndex].Axis.PointAtParameter(parameterPerSegment);
        }

        /// <summary>
        /// Gets the segment at the specified parameter.
        /// </summary>
        public MemberSegment GetSegmentAt(double parameter)
        {
            var index = Segments
                .Select((segment, i) => new { segment, i })
                .First(x => x.segment.Domain.Includes(Clamp(parameter))).i;
            return Segments[index];
        }

        /// <summary>
        /// Sets the start extension of the axis.
        /// </summary>
        public void SetStartExtension(double extension)
        {
            Segments.First().SetStartExtension(extension);
        }

        private double Clamp(double parameter)
        {
            if (parameter < 0)
            {
                return 0.0;
            }
            if (parameter > 1)
            {
                return 1.0;
            }

            return parameter;
        }

        /// <summary>
        /// Sets the end extension of the axis.
        /// </summary>
        public void SetEndExtension(double extension)
        {
            Segments.Last().SetEndExtension(extension);
        }

        /// <inheritdoc cref="IScalable.Scale(double)"/>
        public void Scale(double factor)
        {
            foreach (var segment in Segments)
            {
                segment.Scale(factor);
            }

            Analytical.Scale(factor);
        }
    }
}

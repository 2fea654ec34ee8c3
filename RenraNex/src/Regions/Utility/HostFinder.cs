using RenraNex.Members;
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;

using System;
using System.Collections.Generic;
using System.Linq;

using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using RenraNex.Projects;
using STUDIO.Core.Geometry.Intersect.Line2dIntersection;
using STUDIO.Core.Geometry.Subdivision;

namespace RenraNex.Regions.Utility
{
    /// <summary>
    /// Main utility class for getting hosts of a certain <see cref="Member"/> within the defined region
    /// </summary>
    public static class HostFinder
    {
        /// <summary>
        /// Returns an empty list for members whose analytical axis is not a straight line.
        /// </summary>
        public static List<IDcelComponent> FindHosts(Member member, IRegionBuilder rb)
        {
            //get the 3d analytical geometry.
            var analytical = member.Axis.Analytical as Line;

            //verify is a line.
            if (analytical is null)
                return new List<IDcelComponent>();

            //convert to 2d line
            var axis = analytical.To2d(rb.Region.Plane);

            //get normal relative to region's plane.
            Vector3d normal = member.Axis.NormalAt(0d).Duplicate();
            // Brings the axis normal into region coordinates so it can be compared with 2d edge
            // directions lifted to 3d.
            normal.Transform(Transform.CreateChangeBasisTransform(Plane.XY, rb.Region.Plane));

            //find hosts
            return FindHosts(axis, normal, member.XJustification, member.YJustification, rb);
        }

        /// <summary>
        /// Faces are searched first. Edges are used only for the part of the axis that the faces do
        /// not cover.
        /// </summary>
        public static List<IDcelComponent> FindHosts(Line2d axis, Vector3d relativeNormal, XJustification x, YJustification y, IRegionBuilder rb)
        {
            List<IDcelComponent> validFaces = new List<IDcelComponent>();
            double tolerance = RenraNexProject.ActiveProject.DistanceTolerance;

            double targetLength = axis.Length;
            double foundLength = 0;

            //st start, search by faces.
            foreach (var f in rb.PSub.Faces)
            {
                // The unbounded face has no outer ring, so the axis is tested against its holes as
                // polygons and only the overlapping pieces are counted.
                if (f.IsUnbounded) // if the face is unbounded, intersect like a polygon
                {
                    PolygonLine2d.Intersect(axis,
                    f.InnerRings.Select(r => r.ToPolygon()),
                    tolerance, out _, out var one, out _);

                    if (one.Count > 0)
                        validFaces.Add(f);

                    foundLength += one.Sum(l => l.Length);
                }
                else // if the face is bounded, use existing intersect.
                {
                    Face2dLine2d.Intersect(axis, f, tolerance, out var points, out var zero, out _);

                    if (points.Count > 0)
                        validFaces.Add(f);

                    foundLength += points.Sum(l => l.Length);
                }

                // The tolerance absorbs rounding in the summed pieces. Without it, a fully covered
                // axis could fall through to the edge search and gain extra hosts.
                if (foundLength + tolerance >= targetLength) // we found the whole line, kickback
                    return validFaces;
            }

            //if we got here, that means that we have edge hosts.
            validFaces.AddRange(PickEdgeHosts(axis, relativeNormal, x, y, rb, foundLength, tolerance));

            return validFaces;
        }

        static bool IsOnEdge(HalfEdge2d edge, Line2d axis, double tolerance)
        {
            var segment = edge.ToLine2d();

            var result = Line2dLine2dIntersection.SegementIntersect(axis, segment, tolerance);

            if (result is null)
                return false;

            // A single touching point does not host the member. Only a collinear overlap counts.
            if (result.IsPoint)
                return false;

            return true;
        }

        static List<HalfEdge2d> PickEdgeHosts(Line2d axis, Vector3d relativeNormal, XJustification x, YJustification y, IRegionBuilder rb, double foundLength, double tolerance)
        {
            /// goal of this method is to pick the appropriate half edge at each segment of intersection.
            /// 
            /// start by finding "on the edge" half edges.
            //the algorithm only works on half edges because the edges don't give us the vector direction for validations.

            var onEdgeQuery = from e in rb.PSub.HalfEdges
                              where IsOnEdge(e, axis, tolerance)
                              select e;

            var onEdges = onEdgeQuery.ToList();

            //cleanup the on edges, removing twins.
            List<HalfEdge2d> uniqueOnedgesToConvert = new List<HalfEdge2d>();
            foreach (var he in onEdges)
            {
                //if we haven't added it yet, or its twin, add it.
                if (!uniqueOnedgesToConvert.Any(h => h.Id == he.Id || h.Twin.Id == he.Id))
                    uniqueOnedgesToConvert.Add(he);
            }

            //validate each edge.
            List<HalfEdge2d> goodHalfEdges = new List<HalfEdge2d>();
            foreach (var edge in uniqueOnedgesToConvert)
            {
                // detect if the direction is the correct behaviour
                // fetch its twin if not.
                if (IsValidForEdge(edge, axis, relativeNormal, x, y, rb))
                    goodHalfEdges.Add(edge);
                else
                    goodHalfEdges.Add(edge.Twin);

                //add up length.
                foundLength += edge.ToLine2d().Length;

                //check if we finished.
                if (foundLength + tolerance >= axis.Length)
                    break;
            }

            return goodHalfEdges;
        }
        static bool IsValidForEdge(HalfEdge2d edge, Line2d axis, Vector3d relativeNormal, XJustification x, YJustification y, IRegionBuilder rb)
        {
            Plane regionPlane = rb.Region.Plane;
            Vector3d axisDir = axis.Direction.To3d().Normalized();
            Vector3d zDir = relativeNormal.Normalized();
            Vector3d crossZDir = axisDir.Cross(zDir);
            Vector2d edgeDir = edge.ToVector().Normalized();
            Vector3d edgeNormal = edgeDir.GetNormal().Reverse().To3d().Normalized();

            //determine what the XJustification or YJustification are best related to.
            // angle tolerance = 45 degrees.
            bool horizontal = zDir.Dot(Vector3d.WorldZ) > Math.Cos(Math.PI * 0.25d);

            // Justification enums are read as 0, 1, 2, so sign is +1, 0 or -1: 0 maps to +1, 1
            // maps to 0 and 2 maps to -1. Horizontal members use X against the in-plane side
            // vector; other members use Y against the normal.
            int sign = horizontal ? -((int)x - 1) : -((int)y - 1);
            Vector3d vecRef = horizontal ? crossZDir : zDir;

            //special treatment for zero case.
            if (sign == 0)
                return edgeDir.Dot(axisDir) >= 0;

            //here is where the magic occurs:
            var dot = edgeNormal.Dot(vecRef); // normalized, between -1 and 1
            // A dot of exactly zero passes for either sign, so an edge whose normal is
            // perpendicular to the reference vector is always accepted.
            return sign * dot >= 0;// comparison is performed here
        }
    }
}

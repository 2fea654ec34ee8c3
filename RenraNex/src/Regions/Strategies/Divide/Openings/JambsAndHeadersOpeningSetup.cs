/*
 * Decides, for one cavity, which boundary half-edges get the jamb, header or sill edge strategy,
 * and then runs those strategies. Each incident concave edge pair is split into its most vertical
 * and most horizontal half-edge. When the vertical one lies within JambThreshold degrees of the Y
 * axis, it gets Jamb, and its horizontal partner gets Header if it points toward +X, otherwise
 * Sill. Assignments are collected in dictionaries keyed by half-edge id, so an edge shared by two
 * pairs is handled once, and all jambs execute before any header or sill.
 */
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Helpers;
using RenraNex.Regions.Strategies.Component;
using RenraNex.Regions.Strategies.Edge;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Divide.Openings;

[Serializable]
[JsonDerivedType(typeof(JambsAndHeadersOpeningSetup), "RenraNex.Regions.Strategies.Divide.Openings.JambsAndHeadersOpeningSetup")]
public class JambsAndHeadersOpeningSetup : OpeningSetup
{
    public IEdgeStrategy? Header { get; set; }
    public IEdgeStrategy? Sill { get; set; }
    public IEdgeStrategy? Jamb { get; set; }
    // max offset from a fit angle 
    public double JambThreshold { get; set; } = 30;

    [JsonConstructor]
    public JambsAndHeadersOpeningSetup() : base(null) { }
    public JambsAndHeadersOpeningSetup(ICondition<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>>? condition) : base(condition)
    {
    }

    internal override void Execute(PSubCavity pSubCavity, IRegionBuilder rb)
    {
        // Pairs are sorted by descending |v·(0,1)| of their vertical half-edge, so the most
        // vertical pairs claim edges first, because later duplicates are skipped.
        var orderedEdgeLists = pSubCavity.GetIncidentConcaveEdges().OrderByDescending(h => Math.Abs(GetVerticalHalfEdge(h).ToVector() * new Vector2d(0, 1))).ToList();

        var jamb = new Dictionary<Guid, IEdgeStrategy>();
        var header = new Dictionary<Guid, IEdgeStrategy>();

        foreach (var edgeList in orderedEdgeLists)
        {
            var vertical = GetVerticalHalfEdge(edgeList);
            var horizontal = GetHorizontalHalfEdge(edgeList);

            if(ShouldCreateJamb(vertical))
            {
                if (Jamb != null && !jamb.ContainsKey(vertical.Id))
                {
                    jamb.Add(vertical.Id, Jamb);
                }

                // Header and Sill share one dictionary, so a horizontal edge gets at most one of
                // them. An edge with a positive x direction gets Header only if Header is set. Any
                // other edge, including one with x exactly 0, gets Sill only if Sill is set. If
                // Header is null, a +X edge gets nothing.
                if (Header != null && ShouldCreateHeader(horizontal))
                {
                    if (!header.ContainsKey(horizontal.Id))
                    {
                        header.Add(horizontal.Id, Header);
                    }
                }
                else if (Sill != null && !ShouldCreateHeader(horizontal)) 
                {
                    if (!header.ContainsKey(horizontal.Id))
                    {
                        header.Add(horizontal.Id, Sill);
                    }
                }
            }
        }

        // Jamb entries run before header and sill entries. An id present in both dictionaries gets
        // both strategies.
        foreach (var edgeStrategy in jamb.Concat(header)) 
        {
            var edge = rb.PSub.HalfEdges[edgeStrategy.Key];
            edgeStrategy.Value.Execute(edge, rb);
        }
    }

    private bool ShouldCreateJamb(HalfEdge2d halfedge)
    {
        var vertVec = halfedge.ToVector();
        // Adding π and taking the result modulo π folds the angle so that pointing down counts
        // like pointing up. For example, an angle of π/12 gives 13π/12 % π = π/12 ≈ 0.26, which is
        // under the default 30° limit of π/6 ≈ 0.52, so the edge becomes a jamb.
        return (vertVec.AngleTo(new Vector2d(0, 1)) + Math.PI) % Math.PI <= JambThreshold * Math.PI / 180d;
    }

    private static bool ShouldCreateHeader(HalfEdge2d halfedge)
    {
        var horVec = halfedge.ToVector();
        // True only for a strictly positive x component; a zero or negative x leads to the sill
        // branch.
        return horVec.Dot(new Vector2d(1, 0)) > 0d;
    }

    private static HalfEdge2d GetHorizontalHalfEdge(HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d> pair)
    {
        return SortHorizontalToVertical(pair).First();
    }

    private static HalfEdge2d GetVerticalHalfEdge(HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d> pair)
    {
        return SortHorizontalToVertical(pair).Last();
    }
    private static Point2d GetVertex(HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d> pair)
    {
        return pair.Last().Origin.Location;
    }
    /// <summary>
    /// For the first half-edge of the pair this returns its reversed, normalized direction, and for
    /// the last its own normalized direction; any other id throws ArgumentOutOfRangeException.
    /// </summary>
    private static Vector2d GetOutVector(HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d> pair, Guid halfEdgeId)
    {
        if (pair.First().Id == halfEdgeId)
        {
            return pair.First().ToVector().Reverse().Normalized();

        }
        else if (pair.Last().Id == halfEdgeId)
        {
            return pair.Last().ToVector().Normalized();

        }
        else
        {
            throw new ArgumentOutOfRangeException(nameof(pair));
        }

    }
    /// <summary>
    /// The same vector as GetOutVector, reversed.
    /// </summary>
    private static Vector2d GetInVector(HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d> pair, Guid halfEdgeId)
    {
        return GetOutVector(pair, halfEdgeId).Reverse();
    }

    private static List<HalfEdge2d> SortHorizontalToVertical(HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d> pair)
    {
        // Sorts ascending by |cos| of the angle to +Y, so First is the most horizontal edge and
        // Last the most vertical. Ties keep input order because OrderBy is stable.
        return pair.OrderBy(v => Math.Abs(v.ToVector().Normalized().Dot(new Vector2d(0, 1)))).ToList();
    }

    public override void Scale(double factor)
    {
        // Each edge strategy is optional, so each is scaled only when set.
        Header?.Scale(factor);
        Sill?.Scale(factor);
        Jamb?.Scale(factor);
        base.Scale(factor);
    }
}

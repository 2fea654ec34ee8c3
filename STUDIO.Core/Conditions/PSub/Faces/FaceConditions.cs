// Conditions on planar-subdivision faces.
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.Core.Conditions.PSub.Faces
{
    using HalfEdge2d = STUDIO.Core.Geometry.Subdivision.HalfEdge2d; // the type, not the namespace Conditions.HalfEdge2d
    /// <summary>
    /// Passes faces whose area (outer ring minus holes) lies in Domain, within the active absolute
    /// tolerance; Strict excludes the ends. The unbounded face has infinite area.
    /// </summary>
    [Serializable]
    public class Area : Condition<Face2d>
    {
        public Domain Domain { get; set; }

        public bool Strict { get; set; }

        public Area(Domain domain, bool strict)
        {
            Domain = domain;
            Strict = strict;
        }

        public override bool Check(Face2d value)
        {
            var outer = value.OuterRing;
            double area = outer == null
                ? double.PositiveInfinity
                : Math.Abs(outer.ToPolygon().SignedArea) - value.InnerRings.Sum(r => Math.Abs(r.ToPolygon().SignedArea));
            return Domain.Includes(area, Strict, Settings.ActiveSettings.AbsoluteTolerance);
        }

        /// <summary>Areas scale with the square of the length factor.</summary>
        public override void Scale(double factor) => Domain.Scale(factor * factor);

        public override string ToString() => "Area in " + Domain;
    }

    /// <summary>Passes void faces (openings).</summary>
    [Serializable]
    public class IsVoid : Condition<Face2d>
    {
        public IsVoid()
        {
        }

        public override bool Check(Face2d value) => value.IsVoid;

        public override string ToString() => "IsVoid";
    }

    /// <summary>Checks the face's outer half-edge ring; the unbounded face (no outer ring) fails.</summary>
    [Serializable]
    public class OuterLoopProxy : ProxyCondition<Face2d, HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>>
    {
        public OuterLoopProxy(ICondition<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>> condition)
            : base(condition)
        {
        }

        protected override HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d> GetProxy(Face2d value) => value.OuterRing;

        public override bool Check(Face2d value) => value.OuterRing != null && base.Check(value);
    }

    /// <summary>Checks the face's inner half-edge rings (holes), combined by MatchType.</summary>
    [Serializable]
    public class InnerLoopsProxy : MultiProxyCondition<Face2d, HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>>
    {
        public InnerLoopsProxy(ICondition<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>> proxySelector,
            ICondition<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>> proxyChecker, MatchType matchType)
            : base(proxySelector, proxyChecker, matchType)
        {
        }

        protected override IEnumerable<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>> GetProxies(Face2d value)
            => value.InnerRings;
    }

    /// <summary>
    /// Checks the half-edges of the face's outer ring and/or inner rings, combined by MatchType.
    /// </summary>
    [Serializable]
    public class HalfedgeProxy : MultiProxyCondition<Face2d, HalfEdge2d>
    {
        public bool IncludeOuter { get; set; }

        public bool IncludeInner { get; set; }

        public HalfedgeProxy(ICondition<HalfEdge2d> proxyChecker, MatchType matchType, bool includeOuter, bool includeInner)
            : base(proxyChecker, matchType)
        {
            IncludeOuter = includeOuter;
            IncludeInner = includeInner;
        }

        protected override IEnumerable<HalfEdge2d> GetProxies(Face2d value)
        {
            var edges = new List<HalfEdge2d>();
            if (IncludeOuter && value.OuterRing != null) edges.AddRange(value.OuterRing);
            if (IncludeInner) edges.AddRange(value.InnerRings.SelectMany(r => r));
            return edges;
        }
    }
}

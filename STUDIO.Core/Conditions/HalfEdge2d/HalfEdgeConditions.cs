// Conditions on single half-edges of a planar subdivision (seen through the generic interface).
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;

namespace STUDIO.Core.Conditions.HalfEdge2d
{
    using IHalfEdge = IHalfEdge<Point2d, Line2d>;

    /// <summary>Passes half-edges whose length lies in Domain, within the active absolute tolerance.</summary>
    [Serializable]
    public class Length : Condition<IHalfEdge>
    {
        public Domain Domain { get; set; }

        public bool Strict { get; set; }

        public Length(Domain domain, bool strict)
        {
            Domain = domain;
            Strict = strict;
        }

        public override bool Check(IHalfEdge value) =>
            Domain.Includes(value.ToVector().Length, Strict, Settings.ActiveSettings.AbsoluteTolerance);

        public override void Scale(double factor) => Domain.Scale(factor);

        public override string ToString() => "Length in " + Domain;
    }

    /// <summary>
    /// Passes half-edges on the given side of their face: the edge's outward normal (its right,
    /// away from the incident face on its left) points along Direction by more than Tolerance.
    /// </summary>
    [Serializable]
    public class IsOnSide : Condition<IHalfEdge>
    {
        public Vector2d Direction { get; set; }

        public double Tolerance { get; set; }

        public IsOnSide(Vector2d direction, double tolerance)
        {
            Direction = direction;
            Tolerance = tolerance;
        }

        public override bool Check(IHalfEdge value) =>
            value.ToVector().GetNormal().Normalized().Dot(Direction.Normalized()) > Tolerance;

        public override string ToString() => $"On side {Direction}";
    }

    /// <summary>Checks the half-edge's next instead.</summary>
    [Serializable]
    public class NextProxy : ProxyCondition<IHalfEdge, IHalfEdge>
    {
        public NextProxy(ICondition<IHalfEdge> condition) : base(condition) { }

        protected override IHalfEdge GetProxy(IHalfEdge value) => value.Next;
    }

    /// <summary>Checks the half-edge's previous instead.</summary>
    [Serializable]
    public class PrevProxy : ProxyCondition<IHalfEdge, IHalfEdge>
    {
        public PrevProxy(ICondition<IHalfEdge> condition) : base(condition) { }

        protected override IHalfEdge GetProxy(IHalfEdge value) => value.Prev;
    }

    /// <summary>Checks the half-edge's twin (the same edge seen from the neighbouring face) instead.</summary>
    [Serializable]
    public class TwinProxy : ProxyCondition<IHalfEdge, IHalfEdge>
    {
        public TwinProxy(ICondition<IHalfEdge> condition) : base(condition) { }

        protected override IHalfEdge GetProxy(IHalfEdge value) => value.Twin;
    }
}

// Half-edge and half-edge list condition components joined from RenraNexGH, behind the sign-in check.
using RenraNexGH.Conditions.HalfEdge2d;
using RenraNexGH.Conditions.HalfEdgeLists;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions;
using Point2d = STUDIO.Core.Geometry.Point2d;
using Line2d = STUDIO.Core.Geometry.Line2d;
using STUDIO.Core.Geometry.Subdivision;
using Xunit;

namespace RenraNex.GH.Tests
{
    /// <summary>
    /// Every test here builds one 3000 × 2400 rectangle as a PSub and checks conditions against the
    /// half-edges of its single solid face.
    /// </summary>
    public class JoinedConditionTests
    {
        /// <summary>
        /// Passes each argument to the input whose index is its position, solves, and returns
        /// output 0. Single throws unless there is exactly one condition, so a component that
        /// yields none fails the test here.
        /// </summary>
        private static ICondition Condition(GH_Component component, params object[] inputs)
        {
            for (int i = 0; i < inputs.Length; i++) component.Set(i, inputs[i]);
            component.SolveBehindSignIn();
            return component.Out<ICondition>(0).Single();
        }

        [Fact]
        public void HalfEdgeConditionsCheckTheEdgesOfARectangularFace()
        {
            Point2d P(double x, double y) => new Point2d(x, y);
            var psub = PSub.FromLines(new[] { new Line2d(P(0, 0), P(3000, 0)), new Line2d(P(3000, 0), P(3000, 2400)),
                new Line2d(P(3000, 2400), P(0, 2400)), new Line2d(P(0, 2400), P(0, 0)) });
            var ring = psub.Faces.Single(f => !f.IsVoid).OuterRing;
            // Single requires exactly one half-edge of the ring with both ends at Y 2400. The ring
            // holds four edges, one per side.
            var top = ring.Single(h => h.Origin.Location.Y == 2400 && h.Destination.Location.Y == 2400);
            var bottom = ring.Single(h => h.Origin.Location.Y == 0 && h.Destination.Location.Y == 0);

            var length = new Length_Component();
            // The top edge is 3000 long, inside 2500..3500. The two side edges are 2400 long,
            // outside it.
            var wide = Condition(length, new Interval(2500, 3500), true);
            Assert.True(wide.Check(top));
            Assert.False(wide.Check(top.Next));                       // a 2400 side
            // The proxy reuses the condition the length component has just output and applies it
            // to the next half-edge. For top, that is the 2400 left side, so the check fails.
            var next = Condition(new NextProxy_Component(), length.Out(0).Single());
            Assert.False(next.Check(top));
            Assert.True(next.Check(top.Next));                        // the left side's next is the bottom

            var side = new IsOnSide_Component();
            // With (0, 1, 0), the top edge passes and the bottom edge fails. The twin proxy below
            // inverts this because it tests each edge's twin.
            var up = Condition(side, new Vector3d(0, 1, 0));
            Assert.True(up.Check(top));
            Assert.False(up.Check(bottom));
            var twin = Condition(new TwinProxy_Component(), side.Out(0).Single());
            Assert.False(twin.Check(top));                            // the top's twin faces down, into the face
            Assert.True(twin.Check(bottom));

            Assert.True(Condition(new IsClosed_Component()).Check(ring));
            // Count with the interval 4..4 accepts only a ring of exactly four half-edges.
            Assert.True(Condition(new Count(), new Interval(4, 4), false).Check(ring));
            // Two of the four edges, top and bottom, are 3000 long. Mode 1 is satisfied by them,
            // while mode 2 fails on the two 2400 sides.
            Assert.True(Condition(new HalfedgeProxy(), length.Out(0).Single(), 1).Check(ring));   // any edge 2500..3500
            Assert.False(Condition(new HalfedgeProxy(), length.Out(0).Single(), 2).Check(ring));  // not all
        }
    }
}

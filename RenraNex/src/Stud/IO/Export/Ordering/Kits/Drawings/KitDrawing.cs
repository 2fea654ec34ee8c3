/*
 * Turns a tree of members into one 2D drawing by walking it from the root and nesting layouts.
 * Setup must run first: it gives each Stack group its own color, and the runs beneath it are
 * shaded from that color. A Run group is drawn as its members laid out in a line with alternating
 * offsets. Every other group places its children's drawings left to right and merges them into
 * one. Labels, with a bracket for non-run groups, go beneath each group's bounding rectangle.
 */
using RenraNex.Drawings;
using RenraNex.Drawings.Members;
using RenraNex.Members;
using RenraNex.Members.ColorRules;
using RenraNex.Members.Transforms;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Utilities;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;
using STUDIO.Core.Visualization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Stud.IO.Export.Ordering.Kits.Drawings
{
    public class KitDrawing
    {
        /// <summary>
        /// Three drawing layers for each member: the shape at ZIndex 0, operation curves at 5, and
        /// the label on top at 10.
        /// </summary>
        private List<IDrawingGenerator<Member>> _memberDrawers = new List<IDrawingGenerator<Member>>()
        {
            new StyleProvider<Member>(
                new MemberShape()
                {
                    ColorRule = new BySelf(),
                    Opacity = 0.85,
                },
                new ElementStyle(){ZIndex = 0 }
                ),
            new StyleProvider<Member>(
                new OperationCurves(),
                new ElementStyle(){ZIndex = 5}),
            new StyleProvider<Member>(
                new MemberLabel()
                {
                    AvoidConnections = false,
                    Clearance = 2,
                    TextStyle = new STUDIO.Core.Drawings.Style.TextStyle()
                    {
                        Height = 2.75,
                        HJustification = HorizontalJustification.Left,
                        VJustification = VerticalJustification.Top,
                    }},
                new ElementStyle(){ZIndex = 10, DimensionStyleRef = "KitDrawing::MemberLabel"}),
        };

        private ElementStyle LabelStyle = new ElementStyle()
        {
            DimensionStyleRef = "KitDrawing::TreeLabel",
            FillColor = System.Drawing.Color.Black,
            StrokeColor = System.Drawing.Color.Black,
        };

        /// <summary>
        /// Maps each Stack node to its color. It is cleared and rebuilt on every Generate call, and
        /// DrawRun reads it through a run's parent.
        /// </summary>
        private readonly Dictionary<Node<Member>, System.Drawing.Color> _nodeColors = new Dictionary<Node<Member>, System.Drawing.Color>();

        public Drawing Generate(Tree<Member> tree)
        {
            Setup(tree);
            return DrawNode(tree.Root);
        }

        private void Setup(Tree<Member> tree)
        {
            _nodeColors.Clear();

            var stackNodes = tree.Root.DescendantsOfType<Member, GroupNode<Member, Stack>>();
            // There is one rainbow color per stack. Each stack takes the color at its position in
            // the descendant enumeration.
            var colors = ColorHelpers.GetRainbowColors(stackNodes.Count(), 1f, 1f);

            foreach (var node in stackNodes)
                _nodeColors.Add(node, colors[stackNodes.ToList().IndexOf(node)]);
        }

        private Drawing DrawNode(Node<Member> node)
        {
            switch (node)
            {
                case GroupNode<Member, Run> run: return DrawRun(run);
                case GroupNodeBase<Member> group:
                    // Children that yield null, such as leaf nodes or empty groups, are dropped by
                    // OfType before layout.
                    var childDrawings = group.Children.Select(c => DrawNode(c)).OfType<Drawing>().ToList();
                    return DrawGroup(group, childDrawings);
                default: return null;
            }
        }

        private Drawing DrawRun(GroupNode<Member, Run> runGroup)
        {
            // Duplicates are laid out, translated and recolored, so the members held by the tree
            // are left unchanged.
            var members = runGroup.Children.OfType<LeafNode<Member>>().Select(l => l.Item.Duplicate()).ToList();

            if (members.Count == 0)
                return null;

            new MembersInALine(new Plane(Point3d.Origin, Vector3d.WorldX, Vector3d.WorldZ), 0).Transform(members, out _);


            // Odd-indexed members are shifted right by half the widest member width to stagger
            // them. For a widest width of 3.5, members 1, 3 and so on move 1.75.
            var delta = GetMaxDescendentWidth(runGroup) / 2;

            for (int i = 0; i < members.Count; i++)
                if (i % 2 != 0)
                    members[i].Transform(Transform.CreateTranslation(Vector3d.WorldX * delta));

            // The run's color comes from its parent Stack, with black as the fallback. Bottom runs
            // are darkened by 0.07 and top runs lightened by 0.07 so they can be told apart.
            var color = _nodeColors.TryGetValue(runGroup.Parent, out var c) ? c : System.Drawing.Color.Black;
            color = runGroup.Key.IsBottom ? color.Darken(0.07) : color.Lighten(0.07);

            foreach (var member in members)
                member.Color = color;

            var runDrawing = Drawing.Create(members, _memberDrawers, new ViewSettings(Plane.XY));
            // Runs get only a text label, with no bracket.
            AddLabel(runGroup, runDrawing, false);

            return runDrawing;
        }

        private Drawing DrawGroup(GroupNodeBase<Member> groupNode, List<Drawing> childDrawings)
        {
            if (childDrawings.Count == 0)
                return null;

            var spacing = GetSpacing(groupNode);
            // All extents are measured before any child is moved, so each offset uses the original
            // widths.
            var extents = childDrawings.Select(d => d.GetBoundingRectangle(Vector2d.WorldX)).ToList();

            for (int i = 0; i < childDrawings.Count; i++)
            {
                // Child i moves right by the summed widths of the children before it plus i
                // spacings. For widths 10 and 12 and spacing 4, the offsets are 0, 14 and 30.
                var width = extents.Take(i).Sum(b => b.U.Size) + (i * spacing);
                childDrawings[i].Transform(Transform2d.CreateTranslation(Vector2d.WorldX * width));
            }

            // The merged drawing takes its view settings from the first child.
            var merged = new Drawing(childDrawings.SelectMany(d => d.Elements).ToList(), childDrawings.First().ViewSettings);
            AddLabel(groupNode, merged,true);
            return merged;
        }

        private void AddLabel(GroupNodeBase<Member> groupNode, Drawing drawing, bool addBracket)
        {
            if (!ShouldDrawLabel(groupNode))
                return;

            var groupExtents = drawing.GetBoundingRectangle(Vector2d.WorldX).ToPolyline2d();
            // The bounding rectangle's lowest edge, the one with the smallest midpoint Y, is moved
            // 8 units down to become the label baseline.
            var labelLevel = groupExtents.Segments.OrderBy(s => s.PointAtParameter(0.5).Y).First();
            labelLevel.Transform(Transform2d.CreateTranslation(Vector2d.WorldY * -8));

            var v = Vector2d.WorldY * 4;
            // The bracket runs along the baseline, and both of its ends turn 4 units upward toward
            // the group.
            Polyline2d bracket = new Polyline2d(new List<Point2d>()
            {
                labelLevel.PointA + v,
                labelLevel.PointA,
                labelLevel.PointB,
                labelLevel.PointB + v,
            });

            // The text is bottom-justified and centered 1 unit above the baseline, so it sits
            // between the bracket's raised ends.
            var center = labelLevel.PointAtParameter(0.5) + Vector2d.WorldY;
            TextStyle style = new TextStyle()
            { 
                Height = 3,
                HJustification = HorizontalJustification.Center,
                VJustification = VerticalJustification.Bottom,
            };


            Text2d label = new Text2d(GetLabel(groupNode), new Frame2d(center, Vector2d.WorldX), style);

            var geo2d = addBracket ? new List<IGeometry2d>(2) { bracket, label } : new List<IGeometry2d>(1) { label };

            drawing.Elements.Add(new DrawingElement(geo2d, LabelStyle, new AttributeCollection()));
        }

        /// <summary>
        /// Runs and stacks are always labelled. Other groups are labelled only if their parent has
        /// more than one child, so the root and only-children get no label.
        /// </summary>
        private bool ShouldDrawLabel(GroupNodeBase<Member> node) => node switch
        {
            GroupNode<Member, Run> => true,
            GroupNode<Member, Stack> => true,
            _ => node.Parent != null && node.Parent.Children.Count != 1
        };

        private string GetLabel(GroupNodeBase<Member> node) => node switch
        {
            GroupNode<Member, Run> r => r.Key.IsBottom ? "B" : "T",
            _ => node.Label,
        };

        /// <summary>
        /// Spacing is the widest member width times one plus the depth of the nearest Stack, times
        /// 1.15. It is zero if no Stack is found. For width 4 with a Stack one level down, this
        /// gives 4 × 2 × 1.15 = 9.2.
        /// </summary>
        private double GetSpacing(Node<Member> node)
        {
            var maxWidth = GetMaxDescendentWidth(node);
            var borderMultiplier = 1.15;
            var offsetCount = TryGetStackDelta(node, out var delta) ? delta + 1 : 0;
            return maxWidth * offsetCount * borderMultiplier;

        }

        /// <summary>
        /// Only members whose MemberType is an IMemberType count toward the maximum width.
        /// </summary>
        private double GetMaxDescendentWidth(Node<Member> node) => node.DescendantsOfType<Member, LeafNode<Member>>()
            .Select(n => n.Item.MemberType)
            .OfType<IMemberType>()
            .Max(mt => mt.Width);

        /// <summary>
        /// Performs a BFS from the start node, returns true as soon as a GroupNode of type Stack is found and outs the levels traversed.
        /// Returns false and outs -1 if no Stack node is found.
        /// </summary>
        private static bool TryGetStackDelta(Node<Member> start, out int delta)
        {
            delta = -1;
            if (start == null) return false;

            // Breadth-first order makes the reported depth belong to the shallowest Stack. A start
            // node that is itself a Stack gives 0.
            var queue = new Queue<(Node<Member> node, int depth)>();
            queue.Enqueue((start, 0));

            while (queue.Count > 0)
            {
                var (current, depth) = queue.Dequeue();

                if (current is GroupNode<Member, Stack>)
                {
                    delta = depth;
                    return true;
                }

                foreach (var child in current.Children)
                    queue.Enqueue((child, depth + 1));
            }

            return false;
        }
    }
}

/*
 * Draws the name of a planar assembly as text labels filled with a rule-based color. Labels go at
 * the points from PointGenerator, or at the assembly's bounding-box center when no points are
 * given. Text is aligned with the assembly plane's X axis as seen in the view.
 */
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.DataStructures.Widgets;
using STUDIO.Core;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;
using RenraNex.Assemblies;
using RenraNex.Members.ColorRules;
using RenraNex.Projects;

namespace RenraNex.Drawings.Assemblies
{
    public class PlanarAssemblyLabel : DrawingGenerator<IAssembly>
    {
        public IPointGenerator<IPlanarAssembly> PointGenerator { get; set; }

        public IColorByRule<IAssembly> ColorRule { get; set; } = new BySelf();

        public TextStyle TextStyle { get; set; }

        public PlanarAssemblyLabel(IColorByRule<IAssembly> colorRule, IPointGenerator<IPlanarAssembly> pointGenerator = null, TextStyle textStyle = null)
        {
            this.ColorRule = colorRule;
            this.PointGenerator = pointGenerator;
            this.TextStyle = textStyle;
        }

        public override IEnumerable<IDrawingElement> Generate(IAssembly item, ViewSettings view)
        {
            if (item is not IPlanarAssembly planarAssembly)
            {
                // Non-planar assemblies produce no elements.
                return [];
            }

            Plane plane = planarAssembly.Plane;

            ElementStyle style = new ElementStyle
            {
                FillColor = this.ColorRule.GetColor(item)
            };

            // When TextStyle is set, the ??= defaults are written into that same object, so later
            // calls see them as already filled. Height defaults to 6, centered both ways.
            TextStyle defaultTextStyle = TextStyle ?? new TextStyle();
            defaultTextStyle.Height ??= 6;
            defaultTextStyle.VJustification ??= VerticalJustification.MIDDLE;
            defaultTextStyle.HJustification ??= HorizontalJustification.CENTER;
            var texts = GetTexts(planarAssembly, view, defaultTextStyle);
            List<IGeometry2d> geometries = new List<IGeometry2d>();
            geometries.AddRange(texts);
            return [new DrawingElement([.. geometries], style, new AttributeCollection())];
        }

        private IEnumerable<Text2d> GetTexts(IPlanarAssembly planarAssembly, ViewSettings view, TextStyle textStyle)
        {
            Plane plane = planarAssembly.Plane;
            Vector2d uDirection = plane.X.To2d(view.Plane);
            // A projected X axis shorter than 0.01 means the plane's X axis points nearly along
            // the view direction. The line where the two planes intersect is used instead.
            if (uDirection.Length < 1e-2)
            {
                uDirection = view.Plane.Z.Cross(plane.Z).To2d(view.Plane);
            }

            // Both a missing generator and a null result fall back to a single label at the
            // bounding-box center.
            List<Point2d> points = this.PointGenerator?.GetPoints(planarAssembly, view);
            if (points == null)
            {
                points = new List<Point2d>(1);
                points.Add(planarAssembly.GetBoundingBox(plane).Center.To2d(view.Plane));
            }

            // Each label gets its own copy of the style, so the texts share no style object.
            return points.Select(p => new Frame2d(p, uDirection)).Select(f => new Text2d(planarAssembly.Name, f, textStyle.Duplicate()));
        }


    }
}

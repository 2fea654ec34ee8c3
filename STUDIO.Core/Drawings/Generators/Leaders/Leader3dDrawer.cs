// Draws a 3d leader in a view: its text, its pointers (from each pointed-at point back to the
// text, so a decorator's start is the pointer tip), an optional border around the text and the
// EndDecorator at the pointers.
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Drawings.Style.LineDecorators;
using STUDIO.Core.Geometry;

namespace STUDIO.Core.Drawings.Generators.Leaders
{
    public class Leader3dDrawer : IDrawingGenerator<Leader3d>
    {
        public ElementStyle TextStyle { get; set; }

        public ElementStyle PointerStyle { get; set; }

        public ElementStyle BorderStyle { get; set; }

        public bool DrawBorder { get; set; }

        public LineDecorator EndDecorator { get; set; }

        public IEnumerable<IDrawingElement> Generate(Leader3d item, ViewSettings view)
        {
            var plane = view.Plane;
            var result = new List<IDrawingElement>();
            if (item?.Text == null)
                return result;

            var textPlane = item.Text.Plane;
            var text = new Text2d(item.Text.Content, new Frame2d(textPlane.Origin.To2d(plane), textPlane.X.To2d(plane)), item.Text.TextStyle?.Duplicate() ?? new TextStyle());
            result.Add(new DrawingElement(new IGeometry2d[] { text }, TextStyle?.Duplicate(), null));

            var pointers = new List<IGeometry2d>();
            foreach (var pointer in item.BuildPointers())
            {
                var line = new Polyline2d(pointer.Points.Select(p => p.To2d(plane)).Reverse());
                pointers.Add(line);
                if (EndDecorator != null)
                    pointers.AddRange(EndDecorator.Decorate(line));
            }
            if (pointers.Count > 0)
                result.Add(new DrawingElement(pointers, PointerStyle?.Duplicate(), null));

            if (DrawBorder)
            {
                double margin = (text.TextStyle?.Height ?? 1) * 0.25; // a quarter of the text height
                result.Add(new DrawingElement(new IGeometry2d[] { text.GetTextBounds().Inflate(margin, margin).ToPolyline2d() }, BorderStyle?.Duplicate(), null));
            }
            return result;
        }
    }
}

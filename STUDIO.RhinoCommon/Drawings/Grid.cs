// Lays rows of geometry out as a grid of cells: each cell is the item's bounding box (measured in
// MeasuringPlane) plus Padding on every side; rows run along GridPlane's X axis and stack along its Y axis.
using Rhino.Geometry;

namespace STUDIO.RhinoCommon.Drawings
{
    public class Grid
    {
        public Grid(List<List<GeometryBase>> geometry)
        {
            Geometry = geometry;
        }

        public List<List<GeometryBase>> Geometry { get; }

        // Plane the items are measured in.
        public Plane MeasuringPlane { get; set; } = Plane.WorldXY;

        // Plane the grid is laid out in.
        public Plane GridPlane { get; set; } = Plane.WorldXY;

        public double Padding { get; set; }

        // First row at the top, later rows below it (else the first row is at the bottom).
        public bool TopToBottom { get; set; }

        // Every row as tall as the tallest cell of the grid (else as its own tallest cell).
        public bool StandardizeRows { get; set; }

        // Cells of one column all as wide as the widest cell of that column.
        public bool StandardizeColumns { get; set; }

        // Rows widened (evenly over their cells) to the width of the widest row.
        public bool FitColumns { get; set; }

        // One rectangle per item, row by row, in GridPlane; filled by Compute.
        public List<List<Rectangle3d>> GridRectangles { get; private set; } = new List<List<Rectangle3d>>();

        List<List<BoundingBox>> _boxes = new List<List<BoundingBox>>();

        public void Compute()
        {
            _boxes = Geometry.Select(row => row.Select(g => g.GetBoundingBox(MeasuringPlane)).ToList()).ToList();
            var widths = _boxes.Select(row => row.Select(b => b.IsValid ? b.Max.X - b.Min.X + 2 * Padding : 2 * Padding).ToList()).ToList();
            var heights = _boxes.Select(row => row.Select(b => b.IsValid ? b.Max.Y - b.Min.Y + 2 * Padding : 2 * Padding).ToList()).ToList();

            if (StandardizeColumns)
            {
                var columns = widths.Count == 0 ? 0 : widths.Max(r => r.Count);
                for (int c = 0; c < columns; c++)
                {
                    var max = widths.Where(r => r.Count > c).Max(r => r[c]);
                    foreach (var r in widths.Where(r => r.Count > c)) r[c] = max;
                }
            }
            if (FitColumns && widths.Count > 0)
            {
                var widest = widths.Max(r => r.Sum());
                foreach (var r in widths.Where(r => r.Count > 0))
                {
                    var extra = (widest - r.Sum()) / r.Count;
                    for (int c = 0; c < r.Count; c++) r[c] += extra;
                }
            }
            var rowHeights = heights.Select(r => r.Count == 0 ? 2 * Padding : r.Max()).ToList();
            if (StandardizeRows && rowHeights.Count > 0)
            {
                var max = rowHeights.Max();
                rowHeights = rowHeights.Select(_ => max).ToList();
            }

            GridRectangles = new List<List<Rectangle3d>>();
            double y = 0;
            for (int i = 0; i < widths.Count; i++)
            {
                double y0 = TopToBottom ? y - rowHeights[i] : y;
                double y1 = TopToBottom ? y : y + rowHeights[i];
                y = TopToBottom ? y0 : y1;
                double x = 0;
                var row = new List<Rectangle3d>();
                foreach (var w in widths[i])
                {
                    row.Add(new Rectangle3d(GridPlane, new Interval(x, x + w), new Interval(y0, y1)));
                    x += w;
                }
                GridRectangles.Add(row);
            }
        }

        // Copies of the items moved from MeasuringPlane into GridPlane with each one's bounding box
        // centred in its cell, row by row. Compute must have run.
        public List<List<GeometryBase>> GetOrientedGeometry()
        {
            var toGrid = Transform.PlaneToPlane(MeasuringPlane, GridPlane);
            var result = new List<List<GeometryBase>>();
            for (int i = 0; i < GridRectangles.Count; i++)
            {
                var row = new List<GeometryBase>();
                for (int j = 0; j < GridRectangles[i].Count; j++)
                {
                    var copy = Geometry[i][j].Duplicate();
                    var box = _boxes[i][j];
                    var cell = GridRectangles[i][j];
                    var move = box.IsValid
                        ? Transform.Translation(GridPlane.XAxis * (cell.X.Mid - box.Center.X) + GridPlane.YAxis * (cell.Y.Mid - box.Center.Y))
                        : Transform.Identity;
                    copy.Transform(move * toGrid);
                    row.Add(copy);
                }
                result.Add(row);
            }
            return result;
        }
    }
}

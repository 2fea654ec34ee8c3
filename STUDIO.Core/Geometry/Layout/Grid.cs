// Lays items out on a regular grid: each item's bounding box (in its own plane) is moved into a cell of the grid.
namespace STUDIO.Core.Geometry.Layout
{
    public interface IGridItem
    {
        /// <summary>The placement found by the grid (identity until the grid is computed).</summary>
        Transform Transform { get; }
    }

    /// <summary>
    /// An object to place (a Box, an IBoundable3d such as a member, or another Grid) with the plane
    /// whose axes it is laid out by.
    /// </summary>
    public class GridItem : IGridItem
    {
        public object Item { get; }
        public Plane Plane { get; }
        public Transform Transform { get; set; } = Transform.CreateTranslation(new Vector3d(0, 0, 0));

        public GridItem(object item, Plane plane)
        {
            Item = item;
            Plane = plane ?? Plane.XY;
        }

        /// <summary>Bounds of the item in plane coordinates: (x, y, z) domains.</summary>
        internal Domain[] GetLocalBounds()
        {
            IEnumerable<Point3d> corners = Item switch
            {
                Box b => b.CornerPoints,
                Grid g => g.GetWorldCorners(),
                IBoundable3d bb => bb.GetBoundingBox(Plane).CornerPoints,
                _ => new List<Point3d> { Plane.Origin },
            };
            var local = corners.Select(c => Plane.GetRelativeCoordinatesOf(c)).ToList();
            return new[] { new Domain(local.Select(p => p.X)), new Domain(local.Select(p => p.Y)), new Domain(local.Select(p => p.Z)) };
        }

        public override string ToString() => $"GridItem ({Item})";
    }

    /// <summary>
    /// Items fill XCount columns along the base plane's X, then YCount rows along Y, then layers
    /// along Z, in list order. Every cell has the size of the largest item plus the padding. The
    /// lower corner of each item's box goes to the lower corner of its cell.
    /// </summary>
    public class Grid
    {
        public List<IGridItem> Items { get; }
        public Plane BasePlane { get; set; } = Plane.XY;
        public double XPadding { get; set; }
        public double YPadding { get; set; }
        public double ZPadding { get; set; }
        public int XCount { get; set; }
        public int YCount { get; set; } = 1;
        public int ZCount { get; set; } = 1;

        public Grid(IEnumerable<IGridItem> items)
        {
            Items = items?.ToList() ?? new List<IGridItem>();
            XCount = Math.Max(1, Items.Count);
        }

        public void Compute()
        {
            var items = Items.OfType<GridItem>().ToList();
            var bounds = items.Select(i => i.GetLocalBounds()).ToList();
            double sx = bounds.Count == 0 ? 0 : bounds.Max(b => b[0].Size) + XPadding;
            double sy = bounds.Count == 0 ? 0 : bounds.Max(b => b[1].Size) + YPadding;
            double sz = bounds.Count == 0 ? 0 : bounds.Max(b => b[2].Size) + ZPadding;
            int nx = Math.Max(1, XCount), ny = Math.Max(1, YCount);
            for (int i = 0; i < items.Count; i++)
            {
                int ix = i % nx, iy = (i / nx) % ny, iz = i / (nx * ny);
                var b = bounds[i];
                var p = items[i].Plane;
                var from = new Plane(p.Orient(new Point3d(b[0].Min, b[1].Min, b[2].Min)), p.X, p.Y);
                var to = new Plane(BasePlane.Orient(new Point3d(ix * sx, iy * sy, iz * sz)), BasePlane.X, BasePlane.Y);
                items[i].Transform = Transform.CreatePlaneToPlaneTransform(from, to);
            }
        }

        /// <summary>World corners of the placed item boxes (after Compute).</summary>
        internal List<Point3d> GetWorldCorners()
        {
            var result = new List<Point3d>();
            foreach (var item in Items.OfType<GridItem>())
            {
                var b = item.GetLocalBounds();
                foreach (var x in new[] { b[0].Min, b[0].Max })
                    foreach (var y in new[] { b[1].Min, b[1].Max })
                        foreach (var z in new[] { b[2].Min, b[2].Max })
                        {
                            var c = item.Plane.Orient(new Point3d(x, y, z));
                            c.Transform(item.Transform);
                            result.Add(c);
                        }
            }
            return result.Count == 0 ? new List<Point3d> { BasePlane.Origin } : result;
        }

        public override string ToString() => $"Grid ({Items.Count} items)";
    }
}

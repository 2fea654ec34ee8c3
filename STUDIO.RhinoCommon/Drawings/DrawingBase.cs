// A drawing built straight from Rhino geometry: derived types fill BakeObjects in Generate, and
// Bake adds them to the active document on the layers BakeLayers sets up.
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace STUDIO.RhinoCommon.Drawings
{
    public abstract class DrawingBase
    {
        // The plane the drawing lies in; world XY unless set.
        public Plane DrawingPlane { get; set; } = Plane.WorldXY;

        // Scale applied about the drawing plane's origin when baking.
        public double Scale { get; set; } = 1.0;

        // Attributes each group of bake objects starts from.
        public ObjectAttributes BaseAttributes { get; set; } = new ObjectAttributes();

        // Geometry lists with the attributes they bake with, in bake (draw) order.
        public List<Tuple<List<GeometryBase>, ObjectAttributes>> BakeObjects { get; set; } = new List<Tuple<List<GeometryBase>, ObjectAttributes>>();

        public abstract void Generate();

        public abstract DrawingBase Duplicate();

        // Sets the layer of each attribute set before baking; nothing by default.
        protected virtual void BakeLayers() { }

        protected void AddBakeObject<TGeo>(List<TGeo> geometry, ObjectAttributes attributes) where TGeo : GeometryBase
        {
            BakeObjects.Add(Tuple.Create(geometry.Cast<GeometryBase>().ToList(), attributes));
        }

        // Copies of the geometry; the attribute objects are shared.
        protected List<Tuple<List<GeometryBase>, ObjectAttributes>> DuplicateBakeObjects()
        {
            return BakeObjects.Select(b => Tuple.Create(b.Item1.Select(g => g.Duplicate()).ToList(), b.Item2)).ToList();
        }

        // Adds every bake object, scaled by Scale about the drawing plane's origin, to the active document.
        public void Bake()
        {
            BakeLayers();
            var doc = RhinoDoc.ActiveDoc;
            var scale = Rhino.Geometry.Transform.Scale(DrawingPlane.Origin, Scale);
            foreach (var (geometry, attributes) in BakeObjects.Select(b => (b.Item1, b.Item2)))
            {
                foreach (var g in geometry)
                {
                    var copy = g.Duplicate();
                    if (Scale != 1.0) copy.Transform(scale);
                    doc.Objects.Add(copy, attributes);
                }
            }
        }

        // Makes the named layout (page view) of the active document the active view; false when
        // there is no such layout.
        public bool SetView(string layoutName)
        {
            var page = RhinoDoc.ActiveDoc.Views.GetPageViews()
                .FirstOrDefault(p => string.Equals(p.PageName, layoutName, StringComparison.OrdinalIgnoreCase));
            if (page == null) return false;
            page.SetPageAsActive();
            return true;
        }

        public BoundingBox GetBoundingBox(Plane plane)
        {
            var box = BoundingBox.Empty;
            foreach (var g in BakeObjects.SelectMany(b => b.Item1)) box.Union(g.GetBoundingBox(plane));
            return box;
        }
    }

    public static class DrawingBaseExtensions
    {
        // Moves the drawing plane and all bake geometry in place. An extension rather than a member,
        // so that `Transform` inside drawings still names Rhino's Transform type.
        public static void Transform(this DrawingBase drawing, Transform xform)
        {
            var plane = drawing.DrawingPlane;
            plane.Transform(xform);
            drawing.DrawingPlane = plane;
            foreach (var g in drawing.BakeObjects.SelectMany(b => b.Item1)) g.Transform(xform);
        }
    }
}

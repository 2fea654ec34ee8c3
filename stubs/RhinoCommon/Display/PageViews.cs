// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// A page view keeps its detail views as a list of objects of the page (not in the model's object table).
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Display
{
    public partial class RhinoPageView
    {
        readonly List<DetailViewObject> _details = new List<DetailViewObject>();

        /// <summary>A new page of the same size; with duplicatePageGeometry its detail views are copied too.</summary>
        public RhinoPageView Duplicate(bool duplicatePageGeometry)
        {
            var page = Document.Views.AddPageView(PageName, PageWidth, PageHeight);
            if (duplicatePageGeometry)
                foreach (var d in _details) page.AddDetailView(d.Viewport.Name, d.DetailGeometry.Corner0, d.DetailGeometry.Corner1, d.Projection);
            return page;
        }

        public DetailViewObject AddDetailView(string title, Point2d corner0, Point2d corner1, DefinedViewportProjection initialProjection)
        {
            var detail = new DetailViewObject(title, new DetailView { Corner0 = corner0, Corner1 = corner1 }, initialProjection);
            _details.Add(detail);
            return detail;
        }

        public bool SetActiveDetail(Guid detailId) => _details.Any(d => d.Id == detailId);
    }
}

namespace Rhino.DocObjects
{
    public class DetailViewObject : RhinoObject
    {
        internal DetailViewObject(string title, DetailView geometry, Rhino.Display.DefinedViewportProjection projection)
        {
            Id = Guid.NewGuid(); Geom = geometry; Projection = projection;
            Viewport = new Rhino.Display.RhinoViewport(title);
            Viewport.SetProjection(projection, title, false);
        }
        internal Rhino.Display.DefinedViewportProjection Projection;
        public Rhino.Display.RhinoViewport Viewport { get; }
        public DetailView DetailGeometry => (DetailView)Geom;
        public bool CommitViewportChanges() => true;
    }
}

namespace Rhino.Geometry
{
    /// <summary>A detail's rectangle on the page (page units).</summary>
    public class DetailView : GeometryBase
    {
        internal Point2d Corner0, Corner1;
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Detail;
        public bool IsProjectionLocked { get; set; }
        protected internal override IEnumerable<Point3d> BoundingPoints() => new[] { new Point3d(Corner0.X, Corner0.Y, 0), new Point3d(Corner1.X, Corner1.Y, 0) };
        protected override void ApplyTransform(Transform xform) { }
    }
}

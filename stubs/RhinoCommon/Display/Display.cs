// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// Views and display: a redraw calls each enabled conduit as Rhino does (bounding box, then the draw
// stages), with a pipeline that draws nothing.
using System.Drawing;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Display
{
    public enum PointStyle { Simple = 0, Circle = 6 }
    public enum DefinedViewportProjection { None = 0, Top = 1, Perspective = 7, TwoPointPerspective = 8 }

    public class DisplayModeDescription
    {
        internal DisplayModeDescription(string name, bool shading) { EnglishName = name; SupportsShading = shading; }
        public string EnglishName { get; }
        public bool SupportsShading { get; }
        /// <summary>
        /// Only these five modes exist here, so FindByName gives null for any other name; Rhino
        /// finds every installed display mode, such as Arctic or Raytraced.
        /// </summary>
        static readonly DisplayModeDescription[] _modes = { new DisplayModeDescription("Wireframe", false), new DisplayModeDescription("Shaded", true), new DisplayModeDescription("Rendered", true), new DisplayModeDescription("Technical", false), new DisplayModeDescription("Ghosted", true) };
        public static DisplayModeDescription FindByName(string englishName) => _modes.FirstOrDefault(m => string.Equals(m.EnglishName, englishName, StringComparison.OrdinalIgnoreCase));
    }

    public class RhinoViewport
    {
        internal RhinoViewport(string name) { Name = name; }
        public string Name { get; set; }
        public DisplayModeDescription DisplayMode { get; set; } = DisplayModeDescription.FindByName("Shaded");
        public bool IsParallelProjection { get; set; }
        public Point3d CameraTarget { get; private set; } = Point3d.Origin;
        public BoundingBox ZoomBox { get; private set; } = BoundingBox.Empty;
        /// <summary>
        /// Only the box is recorded and the target moved to its centre here; Rhino also moves the
        /// camera so that the box fills the view.
        /// </summary>
        public bool ZoomBoundingBox(BoundingBox box) { ZoomBox = box; if (box.IsValid) CameraTarget = box.Center; return box.IsValid; }
        /// <summary>
        /// Only the parallel flag and the name are set here, and updateConstructionPlane is
        /// ignored; Rhino also sets the camera and, when asked, the construction plane.
        /// </summary>
        public bool SetProjection(DefinedViewportProjection projection, string viewName, bool updateConstructionPlane)
        {
            IsParallelProjection = projection != DefinedViewportProjection.Perspective && projection != DefinedViewportProjection.TwoPointPerspective;
            if (viewName != null) Name = viewName;
            return true;
        }
        public bool SetUserString(string key, string value) { if (value == null) _strings.Remove(key); else _strings[key] = value; return true; }
        public string GetUserString(string key) => _strings.TryGetValue(key, out var v) ? v : null;
        readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
    }

    public class RhinoView
    {
        internal RhinoView(RhinoDoc doc, string name) { Document = doc; MainViewport = new RhinoViewport(name); }
        public RhinoDoc Document { get; }
        public RhinoViewport MainViewport { get; }
        public int RedrawCount { get; private set; }
        /// <summary>Runs the enabled conduits for this view with a pipeline that draws nothing.</summary>
        public void Redraw()
        {
            RedrawCount++;
            DisplayConduit.DrawFrame(this);
        }
    }

    public partial class RhinoPageView : RhinoView
    {
        internal RhinoPageView(RhinoDoc doc, string name, double width, double height) : base(doc, name) { PageName = name; PageWidth = width; PageHeight = height; }
        public string PageName { get; set; }
        public double PageWidth { get; set; }
        public double PageHeight { get; set; }
        public void SetPageAsActive() => Document.Views.ActiveView = this;
    }

    public class ViewTable : IEnumerable<RhinoView>
    {
        readonly RhinoDoc _doc;
        readonly List<RhinoView> _views = new List<RhinoView>();
        RhinoView _active;
        internal ViewTable(RhinoDoc doc)
        {
            _doc = doc;
            foreach (var n in new[] { "Top", "Front", "Right", "Perspective" }) _views.Add(new RhinoView(doc, n) { MainViewport = { IsParallelProjection = n != "Perspective" } });
            _active = _views[3];
        }
        public RhinoView ActiveView { get => _active; set { if (value != null && !_views.Contains(value)) _views.Add(value); _active = value; } }
        public bool RedrawEnabled { get; set; } = true;
        /// <summary>Redraws every view (runs the conduits); nothing is drawn.</summary>
        public void Redraw() { if (RedrawEnabled) foreach (var v in _views.ToList()) v.Redraw(); }
        public RhinoPageView[] GetPageViews() => _views.OfType<RhinoPageView>().ToArray();
        /// <summary>
        /// compareCaptions is ignored here and the main viewport name is always compared,
        /// case-insensitively; in RhinoCommon true compares the view captions instead.
        /// </summary>
        public RhinoView Find(string mainViewportName, bool compareCaptions) => _views.FirstOrDefault(v => string.Equals(v.MainViewport.Name, mainViewportName, StringComparison.OrdinalIgnoreCase));
        public RhinoPageView AddPageView(string title, double pageWidth, double pageHeight) { var p = new RhinoPageView(_doc, title, pageWidth, pageHeight); _views.Add(p); return p; }
        public IEnumerator<RhinoView> GetEnumerator() => _views.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DisplayMaterial
    {
        public DisplayMaterial() { }
        public DisplayMaterial(Color diffuse) { Diffuse = diffuse; }
        public DisplayMaterial(DisplayMaterial other)
        {
            Diffuse = other.Diffuse; Specular = other.Specular; Ambient = other.Ambient; Emission = other.Emission;
            Shine = other.Shine; Transparency = other.Transparency; BackDiffuse = other.BackDiffuse; BackTransparency = other.BackTransparency; IsTwoSided = other.IsTwoSided;
        }
        public Color Diffuse { get; set; } = Color.White;
        public Color Specular { get; set; } = Color.White;
        public Color Ambient { get; set; } = Color.Black;
        public Color Emission { get; set; } = Color.Black;
        public double Shine { get; set; }
        public double Transparency { get; set; }
        public Color BackDiffuse { get; set; } = Color.White;
        public double BackTransparency { get; set; }
        public bool IsTwoSided { get; set; }
    }

    /// <summary>Drawing calls are accepted and counted; nothing is drawn.</summary>
    public class DisplayPipeline
    {
        public DisplayPipeline(RhinoViewport viewport) { Viewport = viewport; }
        public RhinoViewport Viewport { get; }
        public int DrawCallCount { get; private set; }
        void Count() => DrawCallCount++;
        public void DrawCurve(Curve curve, Color color) => Count();
        public void DrawCurve(Curve curve, Color color, int thickness) => Count();
        public void DrawCurve(Curve curve, DisplayPen pen) => Count();
        public void DrawLine(Line line, Color color) => Count();
        public void DrawDottedPolyline(IEnumerable<Point3d> points, Color color, bool close) => Count();
        public void DrawArrow(Line line, Color color) => Count();
        public void DrawPoint(Point3d point, Color color) => Count();
        public void DrawPoint(Point3d point, PointStyle style, int radius, Color color) => Count();
        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) => Count();
        public void DrawAnnotation(AnnotationBase annotation, Color color) => Count();
        public void DrawText(TextEntity text, Color color) => Count();
        public void DrawHatch(Hatch hatch, Color hatchColor, Color boundaryColor) => Count();
    }


    public class DisplayPen
    {
        public Color Color { get; set; } = Color.Black;
        public float Thickness { get; set; } = 1;
        public float PatternScale { get; set; } = 1;
        /// <summary>
        /// The linetype is ignored here, so the pen gets no dash pattern; Rhino builds the pen's
        /// pattern from the linetype.
        /// </summary>
        public static DisplayPen FromLinetype(Linetype linetype, Color color, double patternScale) => new DisplayPen { Color = color, PatternScale = (float)patternScale };
    }

    public class DrawEventArgs : EventArgs
    {
        internal DrawEventArgs(RhinoView view, DisplayPipeline pipeline) { View = view; Display = pipeline; }
        public RhinoView View { get; }
        public RhinoViewport Viewport => View.MainViewport;
        public DisplayPipeline Display { get; }
    }

    public class CalculateBoundingBoxEventArgs : DrawEventArgs
    {
        internal CalculateBoundingBoxEventArgs(RhinoView view, DisplayPipeline pipeline) : base(view, pipeline) { }
        public BoundingBox BoundingBox { get; private set; } = BoundingBox.Empty;
        public void IncludeBoundingBox(BoundingBox box) { var b = BoundingBox; b.Union(box); BoundingBox = b; }
    }

    public abstract class DisplayConduit
    {
        static readonly List<DisplayConduit> _enabledConduits = new List<DisplayConduit>();
        bool _enabled;
        protected DisplayConduit() { }
        /// <summary>An enabled conduit is called on every redraw.</summary>
        public bool Enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (value) _enabledConduits.Add(this); else _enabledConduits.Remove(this);
                OnEnable(value);
            }
        }
        public ActiveSpace SpaceFilter { get; set; } = ActiveSpace.None;
        protected virtual void OnEnable(bool enable) { }
        protected virtual void CalculateBoundingBox(CalculateBoundingBoxEventArgs e) { }
        protected virtual void PreDrawObjects(DrawEventArgs e) { }
        protected virtual void PostDrawObjects(DrawEventArgs e) { }
        protected virtual void DrawForeground(DrawEventArgs e) { }
        protected virtual void DrawOverlay(DrawEventArgs e) { }

        internal static void DrawFrame(RhinoView view)
        {
            foreach (var c in _enabledConduits.ToList())
            {
                if (c.SpaceFilter == ActiveSpace.PageSpace && !(view is RhinoPageView)) continue;
                if (c.SpaceFilter == ActiveSpace.ModelSpace && view is RhinoPageView) continue;
                var pipeline = new DisplayPipeline(view.MainViewport);
                // The box a conduit reports is dropped here; Rhino gathers it from every conduit
                // so that the conduits' geometry is not clipped.
                c.CalculateBoundingBox(new CalculateBoundingBoxEventArgs(view, pipeline));
                var e = new DrawEventArgs(view, pipeline);
                c.PreDrawObjects(e);
                c.PostDrawObjects(e);
                c.DrawForeground(e);
                c.DrawOverlay(e);
            }
        }
    }
}

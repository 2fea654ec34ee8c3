// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// Views and display: a redraw calls each enabled conduit as Rhino does (bounding box, then the draw
// stages), with a pipeline that draws nothing.
using System.Drawing;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Display
{
    public enum PointStyle { Simple = 0, ControlPoint = 1, RoundControlPoint = 2, ActivePoint = 3, RoundActivePoint = 4, X = 5, Circle = 6, Square = 7, Triangle = 8, Heart = 9, Chevron = 10, Clover = 11, Tag = 12, Asterisk = 13, Pin = 14, ArrowTail = 15, ArrowTip = 16, Default = 17 }
    public enum DefinedViewportProjection { None = 0, Top = 1, Bottom = 2, Left = 3, Right = 4, Front = 5, Back = 6, Perspective = 7, TwoPointPerspective = 8 }
    public enum ActiveSpace { None = 0, ModelSpace = 1, PageSpace = 2 }
    public enum CullFaceMode { DrawFrontAndBack = 0, DrawFrontFaces = 1, DrawBackFaces = 2 }

    public class DisplayModeDescription
    {
        internal DisplayModeDescription(string name, bool shading) { EnglishName = name; SupportsShading = shading; }
        public Guid Id { get; } = Guid.NewGuid();
        public string EnglishName { get; }
        public string LocalName => EnglishName;
        public bool SupportsShading { get; }
        public bool InMenu => true;
        static readonly DisplayModeDescription[] _modes = { new DisplayModeDescription("Wireframe", false), new DisplayModeDescription("Shaded", true), new DisplayModeDescription("Rendered", true), new DisplayModeDescription("Technical", false), new DisplayModeDescription("Ghosted", true) };
        public static DisplayModeDescription[] GetDisplayModes() => _modes.ToArray();
        public static DisplayModeDescription FindByName(string englishName) => _modes.FirstOrDefault(m => string.Equals(m.EnglishName, englishName, StringComparison.OrdinalIgnoreCase));
        public static DisplayModeDescription GetDisplayMode(Guid id) => _modes.FirstOrDefault(m => m.Id == id);
    }

    public class RhinoViewport
    {
        internal RhinoViewport(string name) { Name = name; }
        public string Name { get; set; }
        public Guid Id { get; } = Guid.NewGuid();
        public DisplayModeDescription DisplayMode { get; set; } = DisplayModeDescription.FindByName("Shaded");
        public bool IsParallelProjection { get; set; }
        public bool IsPerspectiveProjection => !IsParallelProjection;
        public Plane ConstructionPlane() => Plane.WorldXY;
        public Point3d CameraLocation { get; private set; } = new Point3d(100, -100, 100);
        public Point3d CameraTarget { get; private set; } = Point3d.Origin;
        public Vector3d CameraDirection => CameraTarget - CameraLocation;
        public Vector3d CameraUp { get; set; } = Vector3d.ZAxis;
        public BoundingBox ZoomBox { get; private set; } = BoundingBox.Empty;
        public Size Size { get; set; } = new Size(800, 600);
        public bool ZoomBoundingBox(BoundingBox box) { ZoomBox = box; if (box.IsValid) CameraTarget = box.Center; return box.IsValid; }
        public bool ZoomExtents() => ZoomBoundingBox(RhinoDoc.ActiveDoc.Objects.BoundingBox);
        public void SetCameraLocations(Point3d targetLocation, Point3d cameraLocation) { CameraTarget = targetLocation; CameraLocation = cameraLocation; }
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
        public RhinoViewport ActiveViewport => MainViewport;
        public Guid ActiveViewportID => MainViewport.Id;
        public uint RuntimeSerialNumber { get; } = (uint)Environment.TickCount;
        public Rectangle ScreenRectangle => new Rectangle(0, 0, MainViewport.Size.Width, MainViewport.Size.Height);
        public bool Maximized { get; set; }
        public int RedrawCount { get; private set; }
        /// <summary>Runs the enabled conduits for this view with a pipeline that draws nothing.</summary>
        public void Redraw()
        {
            RedrawCount++;
            DisplayConduit.DrawFrame(this);
        }
        public bool Close() => Document.Views.Remove(this);
        public Bitmap CaptureToBitmap() => new Bitmap(MainViewport.Size.Width, MainViewport.Size.Height);
    }

    public partial class RhinoPageView : RhinoView
    {
        internal RhinoPageView(RhinoDoc doc, string name, double width, double height) : base(doc, name) { PageName = name; PageWidth = width; PageHeight = height; }
        public string PageName { get; set; }
        public double PageWidth { get; set; }
        public double PageHeight { get; set; }
        public int PageNumber { get; set; }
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
        public RhinoDoc Document => _doc;
        public RhinoView ActiveView { get => _active; set { if (value != null && !_views.Contains(value)) _views.Add(value); _active = value; } }
        public bool RedrawEnabled { get; set; } = true;
        public int Count => _views.Count;
        /// <summary>Redraws every view (runs the conduits); nothing is drawn.</summary>
        public void Redraw() { if (RedrawEnabled) foreach (var v in _views.ToList()) v.Redraw(); }
        public void EnableRedraw(bool enable, bool redrawDocument, bool redrawLayers) { RedrawEnabled = enable; if (enable && redrawDocument) Redraw(); }
        public RhinoView[] GetViewList(bool includeStandardViews, bool includePageViews) => _views.Where(v => v is RhinoPageView ? includePageViews : includeStandardViews).ToArray();
        public RhinoView[] GetStandardRhinoViews() => GetViewList(true, false);
        public RhinoPageView[] GetPageViews() => _views.OfType<RhinoPageView>().ToArray();
        public RhinoView Find(string mainViewportName, bool compareCaptions) => _views.FirstOrDefault(v => string.Equals(v.MainViewport.Name, mainViewportName, StringComparison.OrdinalIgnoreCase));
        public RhinoView Find(Guid mainViewportId) => _views.FirstOrDefault(v => v.MainViewport.Id == mainViewportId);
        public RhinoPageView AddPageView(string title, double pageWidth, double pageHeight) { var p = new RhinoPageView(_doc, title, pageWidth, pageHeight); _views.Add(p); return p; }
        public RhinoView Add(string title, DefinedViewportProjection projection, Rectangle position, bool floating) { var v = new RhinoView(_doc, title); v.MainViewport.SetProjection(projection, title, false); _views.Add(v); return v; }
        internal bool Remove(RhinoView v) { var r = _views.Remove(v); if (_active == v) _active = _views.FirstOrDefault(); return r; }
        public IEnumerator<RhinoView> GetEnumerator() => _views.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DisplayMaterial
    {
        public DisplayMaterial() { }
        public DisplayMaterial(Color diffuse) { Diffuse = diffuse; }
        public DisplayMaterial(Color diffuse, double transparency) { Diffuse = diffuse; Transparency = transparency; }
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
        public bool IsOpenGL => false;
        public bool IsPrinting => false;
        public bool IsDynamicDisplay => false;
        public int DefaultCurveThickness => 1;
        void Count() => DrawCallCount++;
        public void DrawCurve(Curve curve, Color color) => Count();
        public void DrawCurve(Curve curve, Color color, int thickness) => Count();
        public void DrawCurve(Curve curve, DisplayPen pen) => Count();
        public void DrawLine(Line line, Color color) => Count();
        public void DrawLine(Line line, Color color, int thickness) => Count();
        public void DrawLine(Point3d from, Point3d to, Color color) => Count();
        public void DrawLine(Point3d from, Point3d to, Color color, int thickness) => Count();
        public void DrawLines(IEnumerable<Line> lines, Color color) => Count();
        public void DrawLines(IEnumerable<Line> lines, Color color, int thickness) => Count();
        public void DrawPolyline(IEnumerable<Point3d> polyline, Color color) => Count();
        public void DrawPolyline(IEnumerable<Point3d> polyline, Color color, int thickness) => Count();
        public void DrawDottedPolyline(IEnumerable<Point3d> points, Color color, bool close) => Count();
        public void DrawDottedLine(Line line, Color color) => Count();
        public void DrawArrow(Line line, Color color) => Count();
        public void DrawArrow(Line line, Color color, double screenSize, double relativeSize) => Count();
        public void DrawPoint(Point3d point) => Count();
        public void DrawPoint(Point3d point, Color color) => Count();
        public void DrawPoint(Point3d point, PointStyle style, int radius, Color color) => Count();
        public void DrawPoint(Point3d point, PointStyle style, Color strokeColor, Color fillColor, float radius, float strokeWidth, float secondarySize, float rotationRadians, bool diameterIsInPixels, bool autoScaleForDpi) => Count();
        public void DrawPoints(IEnumerable<Point3d> points, PointStyle style, int radius, Color color) => Count();
        public void DrawCircle(Circle circle, Color color) => Count();
        public void DrawCircle(Circle circle, Color color, int thickness) => Count();
        public void DrawArc(Arc arc, Color color) => Count();
        public void DrawBox(BoundingBox box, Color color) => Count();
        public void DrawBox(Box box, Color color) => Count();
        public void DrawBox(BoundingBox box, Color color, int thickness) => Count();
        public void DrawBrepWires(Brep brep, Color color) => Count();
        public void DrawBrepWires(Brep brep, Color color, int wireDensity) => Count();
        public void DrawBrepShaded(Brep brep, DisplayMaterial material) => Count();
        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) => Count();
        public void DrawMeshWires(Mesh mesh, Color color) => Count();
        public void DrawMeshWires(Mesh mesh, Color color, int thickness) => Count();
        public void DrawMeshFalseColors(Mesh mesh) => Count();
        public void DrawSurface(Surface surface, Color wireColor, int wireDensity) => Count();
        public void DrawExtrusionWires(Extrusion extrusion, Color color) => Count();
        public void DrawAnnotation(AnnotationBase annotation, Color color) => Count();
        public void DrawText(TextEntity text, Color color) => Count();
        public void DrawText(TextEntity text, Color color, double scale) => Count();
        public void DrawHatch(Hatch hatch, Color hatchColor, Color boundaryColor) => Count();
        public void Draw2dText(string text, Color color, Point2d screenCoordinate, bool middleJustified) => Count();
        public void Draw2dText(string text, Color color, Point2d screenCoordinate, bool middleJustified, int height) => Count();
        public void Draw3dText(string text, Color color, Plane textPlane, double height, string fontface) => Count();
        public void DrawDot(Point3d worldPosition, string text, Color dotColor, Color textColor) => Count();
        public void DrawDot(Point3d worldPosition, string text) => Count();
        public void DrawObject(RhinoObject rhinoObject) => Count();
        public void DrawObject(RhinoObject rhinoObject, Transform xform) => Count();
        public void DrawConstructionPlane(object constructionPlane) => Count();
        public void PushModelTransform(Transform xform) { }
        public void PopModelTransform() { }
        public void PushDepthTesting(bool enabled) { }
        public void PopDepthTesting() { }
        public void PushDepthWriting(bool enabled) { }
        public void PopDepthWriting() { }
        public void PushCullFaceMode(CullFaceMode mode) { }
        public void PopCullFaceMode() { }
        public static Color DefaultCurveColor => Color.Black;
    }

    public enum CoordinateSystem { World = 0, Camera = 1, Clip = 2, Screen = 3 }

    public class DisplayPen
    {
        float[] _pattern = Array.Empty<float>();
        public Color Color { get; set; } = Color.Black;
        public float Thickness { get; set; } = 1;
        public CoordinateSystem ThicknessSpace { get; set; } = CoordinateSystem.Screen;
        public float PatternScale { get; set; } = 1;
        public bool PatternLengthInWorldUnits { get; set; }
        public Color HaloColor { get; set; } = Color.Empty;
        public float HaloThickness { get; set; }
        public void SetPattern(IEnumerable<float> dashesAndGaps) => _pattern = dashesAndGaps?.ToArray() ?? Array.Empty<float>();
        public float[] PatternAsArray() => _pattern.ToArray();
        public DisplayPen Duplicate() { var p = (DisplayPen)MemberwiseClone(); p._pattern = _pattern.ToArray(); return p; }
        public static DisplayPen FromLinetype(Linetype linetype, Color color, double patternScale) => new DisplayPen { Color = color, PatternScale = (float)patternScale };
    }

    public class DrawEventArgs : EventArgs
    {
        internal DrawEventArgs(RhinoView view, DisplayPipeline pipeline) { View = view; Display = pipeline; }
        public RhinoView View { get; }
        public RhinoViewport Viewport => View.MainViewport;
        public DisplayPipeline Display { get; }
        public RhinoDoc RhinoDoc => View.Document;
    }

    public class CalculateBoundingBoxEventArgs : DrawEventArgs
    {
        internal CalculateBoundingBoxEventArgs(RhinoView view, DisplayPipeline pipeline) : base(view, pipeline) { }
        public BoundingBox BoundingBox { get; private set; } = BoundingBox.Empty;
        public void IncludeBoundingBox(BoundingBox box) { var b = BoundingBox; b.Union(box); BoundingBox = b; }
    }

    public abstract class DisplayConduit
    {
        static readonly List<DisplayConduit> _enabled = new List<DisplayConduit>();
        bool _enabledFlag;
        protected DisplayConduit() { }
        /// <summary>An enabled conduit is called on every redraw.</summary>
        public bool Enabled
        {
            get => _enabledFlag;
            set
            {
                if (_enabledFlag == value) return;
                _enabledFlag = value;
                if (value) _enabled.Add(this); else _enabled.Remove(this);
                OnEnable(value);
            }
        }
        public ActiveSpace SpaceFilter { get; set; } = ActiveSpace.None;
        public uint DocumentSerialNumberFilter { get; set; }
        protected virtual void OnEnable(bool enable) { }
        protected virtual void CalculateBoundingBox(CalculateBoundingBoxEventArgs e) { }
        protected virtual void CalculateBoundingBoxZoomExtents(CalculateBoundingBoxEventArgs e) { }
        protected virtual void PreDrawObjects(DrawEventArgs e) { }
        protected virtual void PreDrawObject(DrawEventArgs e) { }
        protected virtual void PostDrawObjects(DrawEventArgs e) { }
        protected virtual void DrawForeground(DrawEventArgs e) { }
        protected virtual void DrawOverlay(DrawEventArgs e) { }

        internal static void DrawFrame(RhinoView view)
        {
            foreach (var c in _enabled.ToList())
            {
                if (c.DocumentSerialNumberFilter != 0 && c.DocumentSerialNumberFilter != view.Document.RuntimeSerialNumber) continue;
                if (c.SpaceFilter == ActiveSpace.PageSpace && !(view is RhinoPageView)) continue;
                if (c.SpaceFilter == ActiveSpace.ModelSpace && view is RhinoPageView) continue;
                var pipeline = new DisplayPipeline(view.MainViewport);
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

// How to print one layout (page view) of the active document: the layout by name, the model
// extents its named details show, user text for its fields, and the print resolution.
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;

namespace STUDIO.RhinoCommon.Drawings
{
    public class LayoutSetup
    {
        public LayoutSetup(string templateName)
        {
            TemplateName = templateName;
        }

        // Name of the layout printed.
        public string TemplateName { get; }

        public int DPI { get; set; } = 300;

        // Print as an image rather than as vectors.
        public bool RasterMode { get; set; }

        // Detail name and the model extents it shows, in the order added.
        public List<(string Name, Rectangle3d Extents)> DetailSetups { get; private set; } = new List<(string, Rectangle3d)>();

        // User text set on the layout before printing (a repeated key keeps the last value).
        public Dictionary<string, string> UserAttributes { get; private set; } = new Dictionary<string, string>();

        public void AddDetailSetup(string name, Rectangle3d extents) => DetailSetups.Add((name, extents));

        public void AddUserAttribute(string key, string value) => UserAttributes[key] = value;

        public LayoutSetup Duplicate() => new LayoutSetup(TemplateName)
        {
            DPI = DPI,
            RasterMode = RasterMode,
            DetailSetups = DetailSetups.ToList(),
            UserAttributes = new Dictionary<string, string>(UserAttributes),
        };

        public override string ToString() => $"Layout Setup ({TemplateName}, {DetailSetups.Count} details)";

        // Adds the layout as one page: the user text goes onto the layout, then each detail's
        // extents are fitted to the page and the document's curves and text inside them are drawn.
        // Throws when the active document has no layout of that name.
        public void AddToPDF(FilePdf pdf)
        {
            var doc = RhinoDoc.ActiveDoc;
            var page = doc.Views.GetPageViews().FirstOrDefault(p => string.Equals(p.PageName, TemplateName, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException($"The layout '{TemplateName}' does not exist.");
            foreach (var a in UserAttributes) page.MainViewport.SetUserString(a.Key, a.Value);

            var inches = InchesPerUnit(doc.PageUnitSystem);
            int width = (int)Math.Round(page.PageWidth * inches * DPI), height = (int)Math.Round(page.PageHeight * inches * DPI);
            int index = pdf.AddPage(width, height, DPI);
            double pageW = page.PageWidth * inches * 72, pageH = page.PageHeight * inches * 72;

            foreach (var (_, extents) in DetailSetups)
            {
                if (extents.Width <= 0 || extents.Height <= 0) continue;
                // Model coordinates in the extents' plane to PDF points, centred on the page.
                double s = Math.Min(pageW / extents.Width, pageH / extents.Height);
                Point2d ToPage(Point3d p)
                {
                    extents.Plane.ClosestParameter(p, out var u, out var v);
                    return new Point2d(pageW / 2 + (u - extents.X.Mid) * s, pageH / 2 + (v - extents.Y.Mid) * s);
                }
                bool Inside(BoundingBox b)
                {
                    var a = ToPage(b.Min); var c = ToPage(b.Max);
                    return Math.Min(a.X, c.X) >= -1e-6 && Math.Max(a.X, c.X) <= pageW + 1e-6 && Math.Min(a.Y, c.Y) >= -1e-6 && Math.Max(a.Y, c.Y) <= pageH + 1e-6;
                }
                foreach (var o in doc.Objects)
                {
                    var g = o.Geometry;
                    if (!Inside(g.GetBoundingBox(true))) continue;
                    float weight = (float)(o.Attributes.PlotWeight * 72 / 25.4);
                    if (g is Curve curve && curve.TryGetPolyline(out var polyline))
                        pdf.DrawPolyline(index, polyline.Select(ToPage), System.Drawing.Color.Empty, o.Attributes.PlotColor, weight);
                    else if (g is Curve other)
                        pdf.DrawPolyline(index, Enumerable.Range(0, 65).Select(i => ToPage(other.PointAt(other.Domain.ParameterAt(i / 64.0)))), System.Drawing.Color.Empty, o.Attributes.PlotColor, weight);
                    else if (g is TextEntity text)
                    {
                        var at = ToPage(text.Plane.Origin);
                        pdf.DrawText(index, text.PlainText, at.X, at.Y, (float)(text.TextHeight * s), text.Font, o.Attributes.PlotColor, o.Attributes.PlotColor, 0, 0, text.TextHorizontalAlignment, text.TextVerticalAlignment);
                    }
                }
            }
        }

        static double InchesPerUnit(UnitSystem units)
        {
            switch (units)
            {
                case UnitSystem.Inches: return 1;
                case UnitSystem.Feet: return 12;
                case UnitSystem.Centimeters: return 1 / 2.54;
                case UnitSystem.Meters: return 1000 / 25.4;
                default: return 1 / 25.4;
            }
        }
    }
}

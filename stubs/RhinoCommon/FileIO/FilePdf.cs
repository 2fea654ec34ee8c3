// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// A PDF of pages with text and lines, written as a plain PDF 1.4 file.
using System.Drawing;
using System.Globalization;
using System.Text;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.FileIO
{
    public class FilePdf
    {
        class Page { public double W, H; public readonly StringBuilder Ops = new StringBuilder(); }
        readonly List<Page> _pages = new List<Page>();
        FilePdf() { }
        public static FilePdf Create() => new FilePdf();
        /// <summary>Adds a page of the given size in dots at the resolution; returns its index.</summary>
        public int AddPage(int widthInDots, int heightInDots, int dotsPerInch)
        {
            _pages.Add(new Page { W = widthInDots * 72.0 / dotsPerInch, H = heightInDots * 72.0 / dotsPerInch });
            return _pages.Count - 1;
        }
        static string F(double v) => v.ToString("0.###", CultureInfo.InvariantCulture);
        Page At(int pageNumber) => _pages[Math.Max(0, Math.Min(pageNumber, _pages.Count - 1))];
        /// <summary>
        /// This stub writes only the text at (x, y) in Helvetica at the given height. The font,
        /// fill and stroke colours, stroke width, angle and both alignments are ignored, whereas
        /// RhinoCommon's FilePdf draws with them.
        /// </summary>
        public void DrawText(int pageNumber, string text, double x, double y, float heightPoints, DocObjects.Font onfont, Color fillColor, Color strokeColor, float strokeWidth, float angleDegrees, TextHorizontalAlignment horizontalAlignment, TextVerticalAlignment verticalAlignment)
            => At(pageNumber).Ops.Append($"BT /F1 {F(heightPoints)} Tf {F(x)} {F(y)} Td ({(text ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")}) Tj ET\n");
        /// <summary>
        /// The fill and stroke colours are ignored here, so lines are stroked in the PDF default
        /// colour; RhinoCommon's FilePdf applies the colours passed in.
        /// </summary>
        public void DrawPolyline(int pageNumber, IEnumerable<Point2d> polyline, Color fillColor, Color strokeColor, float strokeWidth)
        {
            var pts = polyline.ToList();
            if (pts.Count < 2) return;
            var ops = At(pageNumber).Ops;
            ops.Append($"{F(strokeWidth)} w {F(pts[0].X)} {F(pts[0].Y)} m ");
            foreach (var p in pts.Skip(1)) ops.Append($"{F(p.X)} {F(p.Y)} l ");
            ops.Append("S\n");
        }
        public void Write(string filename) { using (var s = File.Create(filename)) Write(s); }
        public void Write(Stream stream)
        {
            if (_pages.Count == 0) AddPage(612, 792, 72);
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            var kids = new List<int>();
            foreach (var p in _pages)
            {
                var content = p.Ops.ToString();
                objects.Add($"<< /Length {Encoding.ASCII.GetByteCount(content)} >>\nstream\n{content}endstream");
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {F(p.W)} {F(p.H)}] /Contents {objects.Count} 0 R /Resources << /Font << /F1 3 0 R >> >> >>");
                kids.Add(objects.Count);
            }
            objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids.Select(k => k + " 0 R"))}] /Count {kids.Count} >>";
            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++) { offsets.Add(Encoding.ASCII.GetByteCount(sb.ToString())); sb.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n"); }
            var xref = Encoding.ASCII.GetByteCount(sb.ToString());
            sb.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var o in offsets) sb.Append($"{o:D10} 00000 n \n");
            sb.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            var bytes = Encoding.ASCII.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}

/*
 * Shows a plane's origin and its X, Y and Z vectors as a grid of text boxes, and builds a new
 * plane from what was typed. The constructor fills each box through data-context bindings that
 * format the component with ToString. GetModifiedObject later parses the boxes and falls back to
 * the plane still held in DataContext, so that context must stay the edited plane.
 */
using Eto.Forms;
using STUDIO.Core.Geometry;
using RenraNex.UI.ViewModels;
using System;

namespace RenraNex.UI.Components.Forms
{
  /// <summary>
  /// Provides an Eto.Form for modifying a given plane
  /// </summary>
  public class PlaneForm : BaseForm<Plane>
  {
    /// <summary>
    /// One box per component: the leading part names the row (Origin, X, Y or Z) and the last
    /// letter names the axis, so XY holds the Y component of the X vector.
    /// </summary>
    private readonly TextBox OriginX;
    private readonly TextBox OriginY;
    private readonly TextBox OriginZ;
    private readonly TextBox XX;
    private readonly TextBox XY;
    private readonly TextBox XZ;
    private readonly TextBox YX;
    private readonly TextBox YY;
    private readonly TextBox YZ;
    private readonly TextBox ZX;
    private readonly TextBox ZY;
    private readonly TextBox ZZ;

    public PlaneForm(Plane plane) : base(plane)
    {
      OriginX = new TextBox { ToolTip = "X" };
      OriginY = new TextBox { ToolTip = "Y" };
      OriginZ = new TextBox { ToolTip = "Z" };
      XX = new TextBox { ToolTip = "X" };
      XY = new TextBox { ToolTip = "Y" };
      XZ = new TextBox { ToolTip = "Z" };
      YX = new TextBox { ToolTip = "X" };
      YY = new TextBox { ToolTip = "Y" };
      YZ = new TextBox { ToolTip = "Z" };
      ZX = new TextBox { ToolTip = "X" };
      ZY = new TextBox { ToolTip = "Y" };
      ZZ = new TextBox { ToolTip = "Z" };

      // The bindings below resolve against this context, and GetModifiedObject reads it again as
      // its fallback source.
      DataContext = plane;

      var originLabel = new Label { Text = "Origin:", VerticalAlignment = VerticalAlignment.Center };
      OriginX.TextBinding.BindDataContext((Plane p) => p.Origin.X.ToString());
      OriginY.TextBinding.BindDataContext((Plane p) => p.Origin.Y.ToString());
      OriginZ.TextBinding.BindDataContext((Plane p) => p.Origin.Z.ToString());


      var xLabel = new Label { Text = "X:", VerticalAlignment = VerticalAlignment.Center };
      XX.TextBinding.BindDataContext((Plane p) => p.X.X.ToString());
      XY.TextBinding.BindDataContext((Plane p) => p.X.Y.ToString());
      XZ.TextBinding.BindDataContext((Plane p) => p.X.Z.ToString());

      var yLabel = new Label { Text = "Y:", VerticalAlignment = VerticalAlignment.Center };
      YX.TextBinding.BindDataContext((Plane p) => p.Y.X.ToString());
      YY.TextBinding.BindDataContext((Plane p) => p.Y.Y.ToString());
      YZ.TextBinding.BindDataContext((Plane p) => p.Y.Z.ToString());

      var zLabel = new Label { Text = "Z:", VerticalAlignment = VerticalAlignment.Center };
      ZX.TextBinding.BindDataContext((Plane p) => p.Z.X.ToString());
      ZY.TextBinding.BindDataContext((Plane p) => p.Z.Y.ToString());
      ZZ.TextBinding.BindDataContext((Plane p) => p.Z.Z.ToString());

      var layout = new TableLayout
      {
        Spacing = new Eto.Drawing.Size(5, 5)
      };

      // Each row is a label followed by the X, Y and Z boxes, matching their tooltips, which gives
      // four rows of four cells.
      layout.Rows.Add(new TableRow(originLabel, OriginX, OriginY, OriginZ));
      layout.Rows.Add(new TableRow(xLabel, XX, XY, XZ));
      layout.Rows.Add(new TableRow(yLabel, YX, YY, YZ));
      layout.Rows.Add(new TableRow(zLabel, ZX, ZY, ZZ));

      Content = layout;
    }

    public override Plane GetModifiedObject()
    {
      // A box that does not hold a number keeps the passed plane's value.
      Plane original = DataContext as Plane ?? new Plane();
      // For example, if OriginX holds "2.5" and OriginY holds "abc", the origin gets X 2.5 and
      // keeps original.Origin.Y.
      Point3d origin = new Point3d(ParseOr(OriginX.Text, original.Origin.X), ParseOr(OriginY.Text, original.Origin.Y), ParseOr(OriginZ.Text, original.Origin.Z));
      var x = new Vector3d(ParseOr(XX.Text, original.X.X), ParseOr(XY.Text, original.X.Y), ParseOr(XZ.Text, original.X.Z));
      var y = new Vector3d(ParseOr(YX.Text, original.Y.X), ParseOr(YY.Text, original.Y.Y), ParseOr(YZ.Text, original.Y.Z));
      // The Z vector is parsed but not passed to the new plane; the plane is built from the
      // origin and X and Y only.
      var z = new Vector3d(ParseOr(ZX.Text, original.Z.X), ParseOr(ZY.Text, original.Z.Y), ParseOr(ZZ.Text, original.Z.Z));

      return new Plane(origin, x, y);
    }

    private static double ParseOr(string text, double fallback)
    {
      // TryParse uses the current culture, the same one ToString used to fill the box, so decimal
      // separators match. Null or empty text returns the fallback.
      return double.TryParse(text, out double value) ? value : fallback;
    }
  }
}

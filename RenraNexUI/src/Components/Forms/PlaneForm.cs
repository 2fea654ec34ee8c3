/*
 * Shows a plane as a four-by-three grid of text boxes, one row each for the origin and the X, Y
 * and Z axes, and one column each for the X, Y and Z components. The constructor fills every box
 * from the plane passed in, which also becomes the DataContext. GetModifiedObject later reads the
 * boxes back, and ParseOr falls back to the stored component whenever a box's text is not a
 * number. The result is a new Plane; the one in DataContext is not changed.
 */
using System;

using Eto.Drawing;
using Eto.Forms;

using STUDIO.Core.Geometry;

namespace RenraNexUI.Components.Forms
{
    public class PlaneForm : BaseForm<Plane>
    {
        /// <summary>
        /// Each of the twelve boxes holds one double. In each axis box, the first letter names the
        /// axis and the second names the component, so XY is bound to the Y component of the X
        /// axis.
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
            // The tooltips name only the component, so the row label is what tells the rows apart.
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

            // The plane is set as the data context before the bindings are made, and each binding
            // reads from it when it is shown.
            DataContext = plane;

            Label originLbl = new Label { Text = "Origin:", VerticalAlignment = VerticalAlignment.Center };
            OriginX.TextBinding.BindDataContext((Plane p) => p.Origin.X.ToString());
            OriginY.TextBinding.BindDataContext((Plane p) => p.Origin.Y.ToString());
            OriginZ.TextBinding.BindDataContext((Plane p) => p.Origin.Z.ToString());

            Label xLbl = new Label { Text = "X:", VerticalAlignment = VerticalAlignment.Center };
            XX.TextBinding.BindDataContext((Plane p) => p.X.X.ToString());
            XY.TextBinding.BindDataContext((Plane p) => p.X.Y.ToString());
            XZ.TextBinding.BindDataContext((Plane p) => p.X.Z.ToString());

            Label yLbl = new Label { Text = "Y:", VerticalAlignment = VerticalAlignment.Center };
            YX.TextBinding.BindDataContext((Plane p) => p.Y.X.ToString());
            YY.TextBinding.BindDataContext((Plane p) => p.Y.Y.ToString());
            YZ.TextBinding.BindDataContext((Plane p) => p.Y.Z.ToString());

            Label zLbl = new Label { Text = "Z:", VerticalAlignment = VerticalAlignment.Center };
            ZX.TextBinding.BindDataContext((Plane p) => p.Z.X.ToString());
            ZY.TextBinding.BindDataContext((Plane p) => p.Z.Y.ToString());
            ZZ.TextBinding.BindDataContext((Plane p) => p.Z.Z.ToString());

            // There are four rows of label plus X, Y and Z, so every axis sits in the same column
            // as the origin's matching box.
            TableLayout layout = new TableLayout { Spacing = new Size(5, 5) };
            layout.Rows.Add(new TableRow(originLbl, OriginX, OriginY, OriginZ));
            layout.Rows.Add(new TableRow(xLbl, XX, XY, XZ));
            layout.Rows.Add(new TableRow(yLbl, YX, YY, YZ));
            layout.Rows.Add(new TableRow(zLbl, ZX, ZY, ZZ));

            Content = layout;
        }

        public override Plane GetModifiedObject()
        {
            // If DataContext is not a Plane, the fallbacks come from a default-constructed plane,
            // not from the plane given to the constructor.
            Plane original = DataContext as Plane ?? new Plane();

            // Each component is parsed on its own, so one bad box keeps only that value. The other
            // components still take the edited text.
            Triple origin = new Triple(
                ParseOr(OriginX.Text, original.Origin.X),
                ParseOr(OriginY.Text, original.Origin.Y),
                ParseOr(OriginZ.Text, original.Origin.Z)
            );

            Triple X = new Triple(
                ParseOr(XX.Text, original.X.X),
                ParseOr(XY.Text, original.X.Y),
                ParseOr(XZ.Text, original.X.Z)
            );

            Triple Y = new Triple(
                ParseOr(YX.Text, original.Y.X),
                ParseOr(YY.Text, original.Y.Y),
                ParseOr(YZ.Text, original.Y.Z)
            );

            Triple Z = new Triple(
                ParseOr(ZX.Text, original.Z.X),
                ParseOr(ZY.Text, original.Z.Y),
                ParseOr(ZZ.Text, original.Z.Z)
            );

            // The new plane is built from the origin and the X and Y rows.
            return new Plane(origin, X, Y);
        }

        /// <summary>
        /// Uses double.TryParse with the current culture, the same culture double.ToString uses for
        /// the bound text. For example, "2.5" gives 2.5, while "" or "abc" with a fallback of 3
        /// gives 3.
        /// </summary>
        private static double ParseOr(string text, double fallback)
        {
            return double.TryParse(text, out double value) ? value : fallback;
        }
    }
}

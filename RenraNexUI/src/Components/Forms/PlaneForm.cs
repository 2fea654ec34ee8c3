using System;

using Eto.Drawing;
using Eto.Forms;

using STUDIO.Core.Geometry;

namespace RenraNexUI.Components.Forms
{
    public class PlaneForm : BaseForm<Plane>
    {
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
            Triple origin = new Triple(
                Convert.ToDouble(OriginX.Text),
                Convert.ToDouble(OriginY.Text),
                Convert.ToDouble(OriginZ.Text)
            );

            Triple X = new Triple(
                Convert.ToDouble(XX.Text),
                Convert.ToDouble(XY.Text),
                Convert.ToDouble(XZ.Text)
            );

            Triple Y = new Triple(
                Convert.ToDouble(YX.Text),
                Convert.ToDouble(YY.Text),
                Convert.ToDouble(YZ.Text)
            );

            Triple Z = new Triple(
                Convert.ToDouble(ZX.Text),
                Convert.ToDouble(ZY.Text),
                Convert.ToDouble(ZZ.Text)
            );

            // The new plane is built from the origin and the X and Y rows.
            return new Plane(origin, X, Y);
        }
    }
}

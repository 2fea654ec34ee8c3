/*
 * Edits a Vector3d as three text boxes bound to its X, Y and Z; GetModifiedObject parses them back
 * into a new Vector3d.
 */
using System;
using Eto.Forms;
using Eto.Drawing;
using STUDIO.Units;
using STUDIO.Core.Geometry;

namespace RenraNex.UI.Components.Forms
{
    public class Vector3dForm : BaseForm<Vector3d>
    {
        readonly TextBox xBox;
        readonly TextBox yBox;
        readonly TextBox zBox;

        public Vector3dForm(Vector3d triple) : base(triple)
        {
            xBox = new TextBox { ToolTip = "X" };
            yBox = new TextBox { ToolTip = "Y" };
            zBox = new TextBox { ToolTip = "Z" };
            DataContext = triple;

            xBox.TextBinding.BindDataContext((Vector3d t) => t.X.ToString());
            yBox.TextBinding.BindDataContext((Vector3d t) => t.Y.ToString());
            zBox.TextBinding.BindDataContext((Vector3d t) => t.Z.ToString());

            Content = new TableLayout
            {
                Spacing = new Size(5, 0),
                Rows = { new TableRow(xBox, yBox, zBox) }
            };
        }

        public override Vector3d GetModifiedObject()
        {
            var x = Convert.ToDouble(xBox.Text);
            var y = Convert.ToDouble(yBox.Text);
            var z = Convert.ToDouble(zBox.Text);
            return new Vector3d(x, y, z);
        }
    }
}

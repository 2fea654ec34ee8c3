/*
 * Shows a Triple as three text boxes in one row, bound to its X, Y and Z values. GetModifiedObject
 * builds a new Triple from whatever text the boxes hold when it is called.
 */
using System;

using Eto.Drawing;
using Eto.Forms;

using STUDIO.Core.Geometry;

namespace RenraNexUI.Components.Forms
{
    public class TripleForm : BaseForm<Triple>
    {
        private readonly TextBox xBox;

        private readonly TextBox yBox;

        private readonly TextBox zBox;

        public TripleForm(Triple triple) : base(triple)
        {
            this.xBox = new TextBox { ToolTip = "X" };
            this.yBox = new TextBox { ToolTip = "Y" };
            this.zBox = new TextBox { ToolTip = "Z" };

            DataContext = triple;

            // The numbers are shown with ToString, using the current culture's formatting, which
            // the parsing in GetModifiedObject has to read back.
            this.xBox.TextBinding.BindDataContext((Triple t) => t.X.ToString());
            this.yBox.TextBinding.BindDataContext((Triple t) => t.Y.ToString());
            this.zBox.TextBinding.BindDataContext((Triple t) => t.Z.ToString());

            TableLayout layout = new TableLayout
            {
                Spacing = new Size(5, 0),
                Rows =
                {
                    new TableRow(this.xBox, this.yBox, this.zBox)
                },
            };

            Content = layout;
        }

        public override Triple GetModifiedObject()
        {
            double x = Convert.ToDouble(xBox.Text);
            double y = Convert.ToDouble(yBox.Text);
            double z = Convert.ToDouble(zBox.Text);

            return new Triple(x, y, z);
        }
    }
}

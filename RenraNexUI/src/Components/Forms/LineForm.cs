/*
 * Edits a Line through six text boxes arranged in two table rows, one row for the start point and
 * one for the end point. The constructor fills each box from the line through data-context
 * bindings. GetModifiedObject later parses the six texts back into numbers and builds a new Line
 * from them.
 */
using Eto.Drawing;
using Eto.Forms;
using STUDIO.Core.Geometry;
using System;

namespace RenraNexUI.Components.Forms
{
    /// <summary>
    /// Editor for a line's start and end points, with one text box per coordinate.
    /// </summary>
    public class LineForm : BaseForm<Line>
    {
        private readonly TextBox startX;
        private readonly TextBox startY;
        private readonly TextBox startZ;

        private readonly TextBox endX;
        private readonly TextBox endY;
        private readonly TextBox endZ;

        public LineForm(Line line) : base(line)
        {
            // The tooltips name only the axis, so the row label is what tells start boxes from end
            // boxes.
            startX = new TextBox() { ToolTip = "X" };
            startY = new TextBox() { ToolTip = "Y" };
            startZ = new TextBox() { ToolTip = "Z" };

            endX = new TextBox() { ToolTip = "X" };
            endY = new TextBox() { ToolTip = "Y" };
            endZ = new TextBox() { ToolTip = "Z" };
            // The bindings below resolve against the line given to the constructor.
            DataContext = line;

            Label startLabel = new Label
            {
                Text = "Start:",
                VerticalAlignment = VerticalAlignment.Top,
            };

            startX.TextBinding.BindDataContext((Line l) => l.Start.X.ToString());
            startY.TextBinding.BindDataContext((Line l) => l.Start.Y.ToString());
            startZ.TextBinding.BindDataContext((Line l) => l.Start.Z.ToString());

            Label endLabel = new Label()
            {
                Text = "End:",
                VerticalAlignment = VerticalAlignment.Top,
            };

            endX.TextBinding.BindDataContext((Line l) => l.End.X.ToString());
            endY.TextBinding.BindDataContext((Line l) => l.End.Y.ToString());
            endZ.TextBinding.BindDataContext((Line l) => l.End.Z.ToString());

            // Each row holds a label followed by the X, Y and Z boxes, so the two points line up
            // column by column.
            TableLayout layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(startLabel, startX, startY, startZ),
                    new TableRow(endLabel, endX, endY, endZ),
                }
            };

            this.Content = layout;
        }
        public override Line GetModifiedObject()
        {
            Triple start = new Triple(
                                  Convert.ToDouble(this.startX.Text),
                                  Convert.ToDouble(this.startY.Text),
                                  Convert.ToDouble(this.startZ.Text));
            Triple end = new Triple(
                                  Convert.ToDouble(this.endX.Text),
                                  Convert.ToDouble(this.endY.Text),
                                  Convert.ToDouble(this.endZ.Text));
            // The line passed to the constructor is not changed here, so callers must use the
            // returned line.
            return new Line(start, end);
        }
    }

}

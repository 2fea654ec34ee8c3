/*
 * Edits a line's start and end points in six text boxes, one row per point with X, Y and Z
 * columns. The boxes get their text from one-way ToString bindings to the line. GetModifiedObject
 * parses the boxes into a new Line and leaves the bound line untouched.
 */
using Eto.Forms;
using STUDIO.Core.Geometry;

namespace RenraNex.UI.Components.Forms
{
    public class LineForm : BaseForm<Line>
    {
        private readonly TextBox startX, startY, startZ;
        private readonly TextBox endX, endY, endZ;

        public LineForm(Line line) : base(line)
        {
            startX = new TextBox { ToolTip = "X" };
            startY = new TextBox { ToolTip = "Y" };
            startZ = new TextBox { ToolTip = "Z" };
            endX = new TextBox { ToolTip = "X" };
            endY = new TextBox { ToolTip = "Y" };
            endZ = new TextBox { ToolTip = "Z" };


            DataContext = line;
            var startLabel = new Label { Text = "Start:", VerticalAlignment = VerticalAlignment.Center };
            startX.TextBinding.BindDataContext<Line>(l => l.Start.X.ToString());
            startY.TextBinding.BindDataContext<Line>(l => l.Start.Y.ToString());
            startZ.TextBinding.BindDataContext<Line>(l => l.Start.Z.ToString());

            var endLabel = new Label { Text = "End:", VerticalAlignment = VerticalAlignment.Center };
            endX.TextBinding.BindDataContext<Line>(l => l.End.X.ToString());
            endY.TextBinding.BindDataContext<Line>(l => l.End.Y.ToString());
            endZ.TextBinding.BindDataContext<Line>(l => l.End.Z.ToString());

            var tableLayout = new TableLayout
            {
                Spacing = new Eto.Drawing.Size(5, 5),
                Rows =
                {
                    new TableRow(startLabel, startX, startY, startZ),
                    new TableRow(endLabel, endX, endY, endZ)
                }
            };

            Content = tableLayout;
        }

        public override Line GetModifiedObject()
        {
            // Each box is parsed with the current culture. Text that isn't a number, including an
            // empty box, throws FormatException, and no line is returned.
            var start = new Point3d(
                System.Convert.ToDouble(startX.Text),
                System.Convert.ToDouble(startY.Text),
                System.Convert.ToDouble(startZ.Text)
            );
            var end = new Point3d(
                System.Convert.ToDouble(endX.Text),
                System.Convert.ToDouble(endY.Text),
                System.Convert.ToDouble(endZ.Text)
            );

            // A new Line is built from both parsed points rather than changing the one the form
            // was given.
            return new Line(start, end);
        }
    }
}

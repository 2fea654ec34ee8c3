/*
 * Grid cell that shows a RenraNexObject's color as a clickable swatch and lets the user change it.
 * OnConfigureCell fills each swatch panel from the row's value in the given column and stores the
 * object in the panel's Tag. A primary-button press reads that Tag and opens a ColorDialog seeded
 * with the current color. Each ColorChanged event turns the chosen color into a ModifyColor
 * command for the object's kind, run through the CommandManager singleton. The helpers convert
 * between Eto colors, with float channels from 0 to 1, and System.Drawing colors, with channels
 * from 0 to 255.
 */
using System;
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Assemblies;
using RenraNex.Commands;
using RenraNex.Logging;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using Region = RenraNex.Regions.Region;
using RenraNex.Structures;
using RenraNex.UI.ViewModels;

namespace RenraNex.UI.Components
{
    public class ColorCell : CustomCell
    {
        private readonly int _columnNumber;
        private readonly IPlatformViewModel _viewModel;
        private ColorDialog _colorDialog;
        /// <summary>
        /// Set both while configuring rows and on each click. The click handler resets it from the
        /// clicked panel's Tag, so the dialog edits that row's object.
        /// </summary>
        private RenraNexObject _renraNexObject;

        public ColorCell(IPlatformViewModel viewModel, int columnNumber)
        {
            _viewModel = viewModel;
            _columnNumber = columnNumber;
        }

        protected override Control OnCreateCell(CellEventArgs args)
        {
            var colorPanel = new Panel { Cursor = Cursors.Pointer };
            colorPanel.MouseDown += Panel_MouseDown;
            return colorPanel;
        }

        protected override void OnConfigureCell(CellEventArgs args,
            Control control)
        {
            if (control is Panel colorPanel
                && args.Item is TreeGridItem treeGridItem)
            {
                // Each panel keeps the object of its own row in its Tag; the click handler reads
                // it from the clicked panel.
                _renraNexObject = treeGridItem.GetValue(_columnNumber) as RenraNexObject;
                colorPanel.Tag = _renraNexObject;
                // Rows whose column value is not a RenraNexObject show a transparent panel.
                Color backgroundColor = _renraNexObject != null ? DrawingToEtoColor(_renraNexObject.Color) : Colors.Transparent;
                colorPanel.BackgroundColor = backgroundColor;

            }
            base.OnConfigureCell(args, control);
        }

        private void Panel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Buttons == MouseButtons.Primary)
            {
                _renraNexObject = (sender as Control)?.Tag as RenraNexObject;
                if (_renraNexObject != null)
                {
                    _colorDialog = new ColorDialog
                    {
                        Color = DrawingToEtoColor(_renraNexObject.Color)
                    };
                    // Bind the ColorChanged event
                    _colorDialog.ColorChanged += ColorDialog_ColorChanged;
                    // Changes are applied from ColorChanged rather than from the value ShowDialog
                    // returns.
                    _colorDialog.ShowDialog(Application.Instance.MainForm);
                }
            }
        }

        private void ColorDialog_ColorChanged(object sender, EventArgs e)
        {
            if (_renraNexObject == null)
            {
                return;
            }

            var newColor = EtoToDrawingColor(_colorDialog.Color);
            // Each object kind has its own ModifyColor command. Frames also pass their parent's Id
            // and members their StructureId. Any other type yields null, and the change is
            // dropped.
            ICommand modifyColorCommand = _renraNexObject switch
            {
                Region region => new RenraNex.Commands.Regions.ModifyColor(_renraNexObject.Id, newColor),
                Structure structure => new RenraNex.Commands.Structures.ModifyColor(_renraNexObject.Id, newColor),
                Frame frame => new RenraNex.Commands.Assemblies.ModifyColor(frame.Parent.Id,
                    _renraNexObject.Id, newColor),
                Member member => new RenraNex.Commands.Members.ModifyColor(member.StructureId, _renraNexObject.Id, newColor),
                _ => null
            };

            if (modifyColorCommand != null)
            {
                // A failing command is logged against the active project and shown to the user; it
                // is not rethrown.
                try
                {
                    CommandManager.Instance.Execute(modifyColorCommand);
                }
                catch (Exception exception)
                {
                    Log.Error(_viewModel.ActiveProject,
                        "DE4F6499-356B-4231-96A3-CF58FC1212DC",
                        exception.Message);

                    MessageBox.Show(exception.Message, "RenraNex Error", MessageBoxType.Error);
                }
            }
        }

        /// <summary>
        /// Channels are scaled by 255 and truncated, e.g. 0.5 becomes (int)127.5 = 127 and 1.0
        /// becomes 255.
        /// </summary>
        private System.Drawing.Color EtoToDrawingColor(Color etoColor) =>
            System.Drawing.Color.FromArgb((int)(etoColor.A * 255), (int)(etoColor.R * 255), (int)(etoColor.G * 255),
                (int)(etoColor.B * 255));

        /// <summary>
        /// Divides each byte by 255, e.g. 255 becomes 1.0 and 0 becomes 0.0. FromArgb takes alpha
        /// first, while this Eto constructor takes it last.
        /// </summary>
        private Color DrawingToEtoColor(System.Drawing.Color drawingColor) => new Color(
            drawingColor.R / 255f,
            drawingColor.G / 255f,
            drawingColor.B / 255f,
            drawingColor.A / 255f
        );
    }
}

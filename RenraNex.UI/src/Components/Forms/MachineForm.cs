/*
 * Edits a StudMachine. The constructor makes the machine the form's DataContext, binds each
 * control to one of its properties, fills the units drop-down from the LengthUnits names and lays
 * the controls out as label/control rows. GetModifiedObject then reads the controls back, parses
 * the four size boxes and writes every edited value onto that same machine, which it returns.
 * GetModifiedObject depends on the DataContext and drop-down list that the constructor sets up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Machines;
using RenraNex.Stud.Machines;
using System.Drawing;
using STUDIO.Core.Geometry.Units;
using RenraNex.Projects;
using RenraNex.UI.ViewModels;
using Eto.Forms;

namespace RenraNex.UI.Components.Forms
{
    public class MachineForm : SFObjectForm
    {
        public TableLayout Layout { get; set; }

        // Declare fields for controls
        private readonly TextBox NameTextBox = new TextBox();
        /// <summary>
        /// The controls are built with their fields, so each one exists before the constructor
        /// binds it and before GetModifiedObject reads it.
        /// </summary>
        private readonly ColorPicker ColorPicker = new ColorPicker();
        private readonly TextBox WidthTextBox = new TextBox();
        private readonly TextBox HeightTextBox = new TextBox();
        private readonly TextBox RibbedHeightTextBox = new TextBox();
        private readonly TextBox LipWidthTextBox = new TextBox();
        private readonly CheckBox SupportsRibbedStudsCheckBox = new CheckBox { Checked = false };
        private readonly DropDown UnitsDropDown = new DropDown();
        /// <summary>
        /// Read-only: the Id is shown, but GetModifiedObject never writes it back.
        /// </summary>
        private readonly TextBox IdTextBox = new TextBox { ReadOnly = true };

        /// <summary>
        /// The machine becomes the DataContext here, so each BindDataContext call below looks up
        /// its property on this machine.
        /// </summary>
        public MachineForm(IPlatformViewModel vm, StudMachine machine) : base(machine)
        {
            // Set the machine as the DataContext for the form
            DataContext = machine;
            NameTextBox.TextBinding.BindDataContext((StudMachine m) => m.Name);
            // The color's byte channels are scaled to the 0–1 floats that Eto uses, and alpha is
            // forced to opaque. For example, R=255 gives 1.0 and R=51 gives 0.2.
            ColorPicker.BindDataContext(c => c.Value, Binding.Property((StudMachine m) => m.Color).Convert(c => new Eto.Drawing.Color(c.R / 255f, c.G / 255f, c.B / 255f, 1.0f)));
            // The sizes appear through ToString, so each box shows the number as text in the
            // current culture's format. GetModifiedObject parses that text back itself.
            WidthTextBox.TextBinding.BindDataContext((StudMachine m) => m.Width.ToString());
            HeightTextBox.TextBinding.BindDataContext((StudMachine m) => m.Height.ToString());
            RibbedHeightTextBox.TextBinding.BindDataContext((StudMachine m) => m.RibbedHeight.ToString());
            LipWidthTextBox.TextBinding.BindDataContext((StudMachine m) => m.LipWidth.ToString());
            SupportsRibbedStudsCheckBox.CheckedBinding.BindDataContext((StudMachine m) => m.SupportsRibbedStuds);
            // The names come from the enum itself, so each drop-down position matches the value at
            // the same position in Enum.GetValues inside GetModifiedObject.
            List<string> unitNames = Enum.GetNames(typeof(LengthUnits)).ToList();
            UnitsDropDown.Bind(dd => dd.DataStore, unitNames, ui => ui.ToList());
            // Selects the machine's current unit by finding its name in the list. If it is the
            // third name, index 2 is selected.
            UnitsDropDown.SelectedIndex = unitNames.IndexOf(machine.LengthUnits.ToString());
            IdTextBox.TextBinding.BindDataContext((StudMachine m) => m.Id.ToString());

            // Each row pairs a caption label with its control, listed top to bottom in field order
            // with 5-pixel gaps.
            var layout = new TableLayout
            {
                Spacing = new Eto.Drawing.Size(5, 5),
                Rows =
            {
                new TableRow(new TableCell(new Label {Text = "Name:"}), NameTextBox),
                new TableRow(new TableCell(new Label {Text = "Color:"}), ColorPicker),
                new TableRow(new TableCell(new Label {Text = "Width:" }), WidthTextBox),
                new TableRow(new TableCell(new Label {Text = "Height:"}), HeightTextBox),
                new TableRow(new TableCell(new Label {Text = "RibbedHeight:" }), RibbedHeightTextBox),
                new TableRow(new TableCell(new Label {Text = "LipWidth:"}), LipWidthTextBox),
                new TableRow(new TableCell(new Label {Text = "SupportsRibbedStuds:"}), SupportsRibbedStudsCheckBox),
                new TableRow(new TableCell(new Label {Text = "LengthUnits:"}), UnitsDropDown),
                new TableRow(new TableCell(new Label {Text = "Id:"}), IdTextBox),
            }
            };

            Layout = layout;
            // Layout keeps the table reachable for callers, while Content is what the form
            // actually displays.
            Content = Layout;
        }

        /// <summary>
        /// Writes into the DataContext machine in place and returns that same instance, not a copy.
        /// </summary>
        public override IRenraNexObject GetModifiedObject()
        {
            // The form's DataContext is the StudMachine being edited
            StudMachine modifiedMachine = DataContext as StudMachine;

            // The numbers are read before anything is written, so a box that does not hold a
            // number throws with the machine still unchanged.
            double width = Convert.ToDouble(WidthTextBox.Text);
            double height = Convert.ToDouble(HeightTextBox.Text);
            double ribbedHeight = Convert.ToDouble(RibbedHeightTextBox.Text);
            double lipWidth = Convert.ToDouble(LipWidthTextBox.Text);

            // Update the StudMachine instance with values from the input fields
            modifiedMachine.Name = NameTextBox.Text;
            modifiedMachine.Color = ColorPicker.Value.ToSD();
            modifiedMachine.Width = width;
            modifiedMachine.Height = height;
            modifiedMachine.RibbedHeight = ribbedHeight;
            modifiedMachine.LipWidth = lipWidth;
            // Checked is a nullable bool, and its indeterminate null state is stored as false.
            modifiedMachine.SupportsRibbedStuds = SupportsRibbedStudsCheckBox.Checked ?? false;
            Array values = Enum.GetValues(typeof(LengthUnits));
            // Maps the selected position back to the enum value at the same position. For example,
            // index 0 gives the first LengthUnits value.
            modifiedMachine.LengthUnits = (LengthUnits)values.GetValue(UnitsDropDown.SelectedIndex);

            return modifiedMachine;
        }
    }
}

/*
 * Edits a StudMachine in a two-column table of labels and controls. The constructor makes the
 * machine the DataContext, binds each control to one of its properties to show the current values,
 * and selects the current length unit by its name. GetModifiedObject then reads the controls back:
 * it parses the four size boxes as doubles and maps the dropdown index to an enum value. It writes
 * these onto that same machine and returns it.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Machines;
using RenraNex.Projects;
using RenraNex.Windows;
using RenraNexUI;
using RenraNexUI.ViewModels;
using System;
using System.Linq;
using STUDIO.Core.Geometry.Units;
using Eto.Wpf;

namespace RenraNexUI.Components.Forms
{
	public class MachineForm : SFObjectForm
	{
		public TableLayout Layout { get; set; }

		private readonly TextBox NameTextBox = new TextBox();
		private readonly ColorPicker ColorPicker = new ColorPicker();
		private readonly TextBox WidthTextBox = new TextBox();
		private readonly TextBox HeightTextBox = new TextBox();
		private readonly TextBox RibbedHeightTextBox = new TextBox();
		private readonly TextBox LipWidthTextBox = new TextBox();
		/// <summary>
		/// Starts unchecked, then the binding set in the constructor shows the machine's
		/// SupportsRibbedStuds value.
		/// </summary>
		private readonly CheckBox SupportsRibbedStudsCheckBox = new CheckBox { Checked = false };
		private readonly DropDown UnitsDropDown = new DropDown();
		/// <summary>
		/// Read-only because GetModifiedObject never writes the Id back, so this box only displays
		/// it.
		/// </summary>
		private readonly TextBox IdTextBox = new TextBox { ReadOnly = true };

		public MachineForm(BaseViewModel vm, StudMachine machine) : base(machine)
		{
			DataContext = machine;

			NameTextBox.TextBinding.BindDataContext((StudMachine m) => m.Name);
			// Each 0–255 byte channel is scaled to a 0–1 float, so R 255 becomes 1.0, and alpha is
			// always 1. No back conversion is given, so GetModifiedObject reads the edited colour
			// from ColorPicker.Value.
			ColorPicker.BindDataContext(c => c.Value, Binding.Property<StudMachine, System.Drawing.Color>(m => m.Color).Convert(c => new Eto.Drawing.Color(c.R / 255f, c.G / 255f, c.B / 255f, 1f), null));

			WidthTextBox.TextBinding.BindDataContext((StudMachine m) => m.Width.ToString());
			HeightTextBox.TextBinding.BindDataContext((StudMachine m) => m.Height.ToString());
			RibbedHeightTextBox.TextBinding.BindDataContext((StudMachine m) => m.RibbedHeight.ToString());
			LipWidthTextBox.TextBinding.BindDataContext((StudMachine m) => m.LipWidth.ToString());

			SupportsRibbedStudsCheckBox.CheckedBinding.BindDataContext((StudMachine m) => m.SupportsRibbedStuds);

			var dataStoreUnits = Enum.GetNames(typeof(LengthUnits)).ToList();
			UnitsDropDown.Bind(dd => dd.DataStore, dataStoreUnits, ui => ui.ToList());
			// The unit is matched by name in the list of enum names. A name not in the list gives
			// -1, which GetModifiedObject later passes to GetValue.
			UnitsDropDown.SelectedIndex = dataStoreUnits.IndexOf(machine.LengthUnits.ToString());

			IdTextBox.TextBinding.BindDataContext((StudMachine m) => m.Id.ToString());

			this.Layout = new TableLayout
			{
				Spacing = new Size(5, 5),
				Rows =
				{
					new TableRow(new TableCell(new Label { Text = "Name:" }), NameTextBox),
					new TableRow(new TableCell(new Label { Text = "Color:" }), ColorPicker),
					new TableRow(new TableCell(new Label { Text = "Width:" }), WidthTextBox),
					new TableRow(new TableCell(new Label { Text = "Height:" }), HeightTextBox),
					new TableRow(new TableCell(new Label { Text = "RibbedHeight:" }), RibbedHeightTextBox),
					new TableRow(new TableCell(new Label { Text = "LipWidth:" }), LipWidthTextBox),
					new TableRow(new TableCell(new Label { Text = "SupportsRibbedStuds:" }), SupportsRibbedStudsCheckBox),
					new TableRow(new TableCell(new Label { Text = "LengthUnits:" }), UnitsDropDown),
					new TableRow(new TableCell(new Label { Text = "Id:" }), IdTextBox)
				}
			};

			this.Content = Layout;
		}

		public override RenraNexObject GetModifiedObject()
		{
			// If DataContext is not a StudMachine, this is null and the first write below throws.
			var machine = DataContext as StudMachine;

			// Empty or non-numeric text throws FormatException before anything is written, so the
			// machine stays unchanged.
			double width = Convert.ToDouble(WidthTextBox.Text);
			double height = Convert.ToDouble(HeightTextBox.Text);
			double ribbedHeight = Convert.ToDouble(RibbedHeightTextBox.Text);
			double lipWidth = Convert.ToDouble(LipWidthTextBox.Text);

			machine.Name = NameTextBox.Text;
			machine.Color = ColorPicker.Value.ToSD();
			machine.Width = width;
			machine.Height = height;
			machine.RibbedHeight = ribbedHeight;
			machine.LipWidth = lipWidth;
			// Checked is nullable, and an indeterminate box is saved as false.
			machine.SupportsRibbedStuds = SupportsRibbedStudsCheckBox.Checked.GetValueOrDefault();

			var lengthUnits = Enum.GetValues(typeof(LengthUnits));
			// Enum.GetNames and Enum.GetValues list members in the same order, so the third name
			// shown maps to the third value. An index of -1 makes GetValue throw after every other
			// field has already been written.
			machine.LengthUnits = (LengthUnits)lengthUnits.GetValue(UnitsDropDown.SelectedIndex);

			return machine;
		}
	}
}

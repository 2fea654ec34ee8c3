/*
 * Edits a StudMemberType with the same pattern as the machine form, and adds a Section dropdown.
 * The constructor binds the name, colour, sizes and Id to the member type and selects the current
 * Section and LengthUnits by their enum names. GetModifiedObject parses the three size boxes, then
 * writes the name, colour, section, sizes and units back onto the same object in that order before
 * returning it.
 */
using RenraNex.Projects;
using RenraNex.Windows;
using System;
using RenraNex.Members;
using System.Linq;
using RenraNexUI;
using Eto.Drawing;
using Eto.Forms;
using RenraNexUI.ViewModels;
using STUDIO.Core.Geometry.Units;
using Eto.Wpf;
using Binding = Eto.Forms.Binding;

namespace RenraNexUI.Components.Forms
{
	public class MemberTypeForm : SFObjectForm
	{
		public TableLayout Layout { get; set; }

		private readonly TextBox NameTextBox = new TextBox();
		private readonly ColorPicker ColorPicker = new ColorPicker();
		private readonly DropDown SectionDropDown = new DropDown();
		private readonly TextBox WidthTextBox = new TextBox();
		private readonly TextBox HeightTextBox = new TextBox();
		private readonly TextBox LipWidthTextBox = new TextBox();
		private readonly DropDown UnitsDropDown = new DropDown();
		/// <summary>
		/// Unlike the other boxes this one is editable, but GetModifiedObject never reads it, so
		/// typed text never changes the Id.
		/// </summary>
		private readonly TextBox IdTextBox = new TextBox();

		public MemberTypeForm(BaseViewModel vm, StudMemberType memberType) : base(memberType)
		{
			DataContext = memberType;

			NameTextBox.TextBinding.BindDataContext((StudMemberType mt) => mt.Name);
			// Colour bytes are divided by 255 for the picker, so G 128 becomes about 0.5, and
			// alpha is fixed at 1.
			ColorPicker.BindDataContext(c => c.Value, Binding.Property<StudMemberType, System.Drawing.Color>(mt => mt.Color).Convert(c => new Eto.Drawing.Color(c.R / 255f, c.G / 255f, c.B / 255f, 1f), null));

			var dataStoreSections = Enum.GetNames(typeof(StudSection)).ToList();
			SectionDropDown.Bind(dd => dd.DataStore, dataStoreSections, si => si);
			// The selection is found by matching the section's name in the list of names. A name
			// not in the list leaves the index at -1.
			SectionDropDown.SelectedIndex = dataStoreSections.IndexOf(memberType.Section.ToString());

			// The numbers are shown with ToString, and GetModifiedObject parses them back in the
			// same culture.
			WidthTextBox.TextBinding.BindDataContext((StudMemberType mt) => mt.Width.ToString());
			HeightTextBox.TextBinding.BindDataContext((StudMemberType mt) => mt.Height.ToString());
			LipWidthTextBox.TextBinding.BindDataContext((StudMemberType mt) => mt.LipWidth.ToString());

			var dataStoreUnits = Enum.GetNames(typeof(LengthUnits)).ToList();
			UnitsDropDown.Bind(dd => dd.DataStore, dataStoreUnits, ui => ui);
			UnitsDropDown.SelectedIndex = dataStoreUnits.IndexOf(memberType.LengthUnits.ToString());

			IdTextBox.TextBinding.BindDataContext((StudMemberType mt) => mt.Id.ToString());

			this.Layout = new TableLayout
			{
				Spacing = new Size(5, 5),
				Rows =
				{
					new TableRow(new TableCell(new Label { Text = "Name:" }), NameTextBox),
					new TableRow(new TableCell(new Label { Text = "Color:" }), ColorPicker),
					new TableRow(new TableCell(new Label { Text = "Section:" }), SectionDropDown),
					new TableRow(new TableCell(new Label { Text = "Width:" }), WidthTextBox),
					new TableRow(new TableCell(new Label { Text = "Height:" }), HeightTextBox),
					new TableRow(new TableCell(new Label { Text = "LipWidth:" }), LipWidthTextBox),
					new TableRow(new TableCell(new Label { Text = "LengthUnits:" }), UnitsDropDown),
					new TableRow(new TableCell(new Label { Text = "Id:" }), IdTextBox)
				}
			};
			this.Content = Layout;
		}

		public override RenraNexObject GetModifiedObject()
		{
			// Mutates and returns the object given to the constructor. If DataContext is not a
			// StudMemberType, this is null and the first write throws.
			var memberType = DataContext as StudMemberType;
			// Parsed in the current culture. Empty or non-numeric text throws FormatException
			// before anything is written, so the member type stays unchanged.
			double width = Convert.ToDouble(WidthTextBox.Text);
			double height = Convert.ToDouble(HeightTextBox.Text);
			double lipWidth = Convert.ToDouble(LipWidthTextBox.Text);
			// The name is taken exactly as typed, and an empty string is accepted.
			memberType.Name = NameTextBox.Text;
			memberType.Color = ColorPicker.Value.ToSD();
			var sections = Enum.GetValues(typeof(StudSection));
			// The index maps to an enum value because GetNames and GetValues share one order. An
			// index of -1 throws here, after Name and Color have already been changed.
			memberType.Section = (StudSection)sections.GetValue(SectionDropDown.SelectedIndex);
			memberType.Width = width;
			memberType.Height = height;
			memberType.LipWidth = lipWidth;
			var lengthUnits = Enum.GetValues(typeof(LengthUnits));
			// Uses the same index-to-value mapping. A -1 index throws after the section and sizes
			// have already been written.
			memberType.LengthUnits = (LengthUnits)lengthUnits.GetValue(UnitsDropDown.SelectedIndex);
			return memberType;
		}
	}
}

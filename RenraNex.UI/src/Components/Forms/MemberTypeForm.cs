/*
 * Edits a StudMemberType. The constructor sets the member type as the DataContext, binds the text,
 * color and Id controls to its properties, fills the section and units drop-downs from the
 * StudSection and LengthUnits names and lays everything out as label/control rows.
 * GetModifiedObject parses the size boxes, converts the drop-down positions back to enum values
 * and writes the results onto that same member type before returning it. Both drop-downs depend on
 * their name lists matching Enum.GetValues order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Geometry.Units;
using RenraNex.UI.ViewModels;
using System.Drawing;
using Eto.Forms;

namespace RenraNex.UI.Components.Forms
{
    public class MemberTypeForm : SFObjectForm
    {
        public TableLayout Layout { get; set; }

        // Declare fields for controls
        private readonly TextBox NameTextBox = new TextBox();
        /// <summary>
        /// The controls are created with their fields, so they exist before the constructor binds
        /// them and before GetModifiedObject reads them.
        /// </summary>
        private readonly ColorPicker ColorPicker = new ColorPicker();
        private readonly DropDown SectionDropDown = new DropDown();
        private readonly TextBox WidthTextBox = new TextBox();
        private readonly TextBox HeightTextBox = new TextBox();
        private readonly TextBox LipWidthTextBox = new TextBox();
        private readonly DropDown UnitsDropDown = new DropDown();
        /// <summary>
        /// GetModifiedObject does not read this box, so the Id is for display only.
        /// </summary>
        private readonly TextBox IdTextBox = new TextBox();

        /// <summary>
        /// Making the member type the DataContext lets each BindDataContext call below look up its
        /// property on this object.
        /// </summary>
        public MemberTypeForm(IPlatformViewModel vm, StudMemberType memberType) : base(memberType)
        {
            // Set the member type as the DataContext for the form
            DataContext = memberType;
            NameTextBox.TextBinding.BindDataContext((StudMemberType mt) => mt.Name);
            // The stored color's bytes are divided by 255 to get Eto's 0–1 channels, and alpha is
            // fixed at 1. For example, G=102 becomes 0.4.
            ColorPicker.BindDataContext(c => c.Value, Binding.Property((StudMemberType mt) => mt.Color).Convert(c => new Eto.Drawing.Color(c.R / 255f, c.G / 255f, c.B / 255f, 1.0f)));
            // The section names are taken from the enum, so a drop-down position matches the
            // StudSection value at the same position in Enum.GetValues later.
            List<string> sectionNames = Enum.GetNames(typeof(StudSection)).ToList();
            SectionDropDown.Bind(dd => dd.DataStore, sectionNames, si => si);
            // Shows the current section by locating its name in the list. The fourth name would
            // select index 3.
            SectionDropDown.SelectedIndex = sectionNames.IndexOf(memberType.Section.ToString());
            // The width, height and lip width appear as ToString text, and GetModifiedObject
            // parses that text back rather than reading the bound value.
            WidthTextBox.TextBinding.BindDataContext((StudMemberType mt) => mt.Width.ToString());
            HeightTextBox.TextBinding.BindDataContext((StudMemberType mt) => mt.Height.ToString());
            LipWidthTextBox.TextBinding.BindDataContext((StudMemberType mt) => mt.LipWidth.ToString());
            List<string> unitNames = Enum.GetNames(typeof(LengthUnits)).ToList();
            UnitsDropDown.Bind(dd => dd.DataStore, unitNames, ui => ui);
            UnitsDropDown.SelectedIndex = unitNames.IndexOf(memberType.LengthUnits.ToString());
            IdTextBox.TextBinding.BindDataContext((StudMemberType mt) => mt.Id.ToString());

            // The rows run from caption label to control in field order, with 5-pixel spacing
            // between cells.
            var layout = new TableLayout
            {
                Spacing = new Eto.Drawing.Size(5, 5),
                Rows =
            {
                new TableRow(new TableCell(new Label {Text = "Name:"}), NameTextBox),
                new TableRow(new TableCell(new Label {Text = "Color:"}), ColorPicker),
                new TableRow(new TableCell(new Label {Text = "Section:"}), SectionDropDown),
                new TableRow(new TableCell(new Label {Text = "Width:" }), WidthTextBox),
                new TableRow(new TableCell(new Label {Text = "Height:"}), HeightTextBox),
                new TableRow(new TableCell(new Label {Text = "LipWidth:"}), LipWidthTextBox),
                new TableRow(new TableCell(new Label {Text = "LengthUnits:"}), UnitsDropDown),
                new TableRow(new TableCell(new Label {Text = "Id:"}), IdTextBox),
            }
            };

            Layout = layout;
            // Layout exposes the table to callers, and Content makes the form display it.
            Content = Layout;
        }

        /// <summary>
        /// Changes the DataContext member type in place and returns that same object.
        /// </summary>
        public override IRenraNexObject GetModifiedObject()
        {
            // The form's DataContext is the StudMemberType being edited
            StudMemberType modifiedMemberType = DataContext as StudMemberType;

            // The numbers are read before anything is written, so a box that does not hold a
            // number throws with the member type still unchanged.
            double width = Convert.ToDouble(WidthTextBox.Text);
            // Parsing follows the current culture, so the decimal separator typed in the box must
            // match it.
            double height = Convert.ToDouble(HeightTextBox.Text);
            double lipWidth = Convert.ToDouble(LipWidthTextBox.Text);

            // Update the StudMemberType instance with values from the input fields
            modifiedMemberType.Name = NameTextBox.Text;
            modifiedMemberType.Color = ColorPicker.Value.ToSD();
            Array sectionValues = Enum.GetValues(typeof(StudSection));
            // Turns the selected position back into the StudSection value at that position. For
            // example, index 1 gives the second section.
            modifiedMemberType.Section = (StudSection)sectionValues.GetValue(SectionDropDown.SelectedIndex);
            modifiedMemberType.Width = width;
            modifiedMemberType.Height = height;
            modifiedMemberType.LipWidth = lipWidth;
            Array unitsValues = Enum.GetValues(typeof(LengthUnits));
            // Turns the selected units position back into a LengthUnits value the same way the
            // section drop-down does.
            modifiedMemberType.LengthUnits = (LengthUnits)unitsValues.GetValue(UnitsDropDown.SelectedIndex);

            return modifiedMemberType;
        }
    }
}

/*
 * Shows the selected assembly in an editable panel with rows for its parent, name, color, member
 * ids, plane and id, most of them bound through the view model's SelectedObject cast to Assembly.
 * The constructor fills the controls, and the parent button moves the view model's selection to
 * that parent. GetModifiedObject reads the name, color and plane controls back onto the result of
 * Duplicate on the selected assembly, so it relies on the controls built in the constructor.
 */
using Eto.Drawing;
using Eto.Forms;
using Eto.Wpf;
using RenraNex.Assemblies;
using STUDIO.Core.DataTypes.Drawings;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.UI;
using RenraNexUI.Commands;
using RenraNexUI.Components.Lists;
using RenraNexUI.ViewModels;
using System;
using System.Windows.Media;
using Color = System.Drawing.Color;
using ColorPicker = Eto.Forms.ColorPicker;
using Component = STUDIO.Core.Component;
using Panel = Eto.Forms.Panel;
using PlaneForm = RenraNexUI.Components.ThreeD.PlaneForm;

namespace RenraNexUI.Components.Forms
{
    public class AssemblyForm : SFObjectForm
    {
        private readonly Button StructureButton = new Button() { Cursor = Cursors.Pointer };
        private readonly TextBox NameTextBox = new TextBox();
        private readonly ColorPicker ColorPicker = new ColorPicker();
        private readonly ListBox MembersListBox = new ListBox() { Height = 62 };
        private readonly PlaneForm PlaneForm;
        private readonly TextBox IdTextBox = new TextBox() { ReadOnly = true };

        public TableLayout Layout { get; set; }

        public AssemblyForm(BaseViewModel viewModel, Assembly assembly) : base(assembly)
        {
            // The view model replaces whatever the base constructor set as DataContext, so every
            // binding below resolves against BaseViewModel rather than against the assembly
            // argument.
            DataContext = viewModel;

            StructureButton.TextBinding.BindDataContext<BaseViewModel>(bvm => (bvm.SelectedObject as Assembly).Parent.Name);
            StructureButton.Click += NavigationButton_Click;

            NameTextBox.TextBinding.BindDataContext<BaseViewModel>(bvm => (bvm.SelectedObject as Assembly).Name);
            // Converts the stored color's 0–255 channels to Eto's 0–1 floats, built from R, G and
            // B only; for example R = 255 gives 1.0 and 128 gives about 0.502.
            ColorPicker.BindDataContext(cp => cp.Value, Binding.Property<BaseViewModel, Assembly>(bvm => bvm.SelectedObject as Assembly).Convert(
                a => new Eto.Drawing.Color(a.Color.R / 255f, a.Color.G / 255f, a.Color.B / 255f)));

            // Member ids come from the constructor's assembly, not from a binding, so the list is
            // filled once and does not follow later selection changes.
            foreach (Guid guid in assembly.MemberIds)
            {
                MembersListBox.Items.Add(guid.ToString());
            }

            PlaneForm = new PlaneForm((assembly as Frame).Plane);
            IdTextBox.TextBinding.BindDataContext<BaseViewModel>(bvm => (bvm.SelectedObject as Assembly).Id.ToString());

            Layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(new Label { Text = "Parent:" }, StructureButton),
                    new TableRow(new Label { Text = "Name:" }, NameTextBox),
                    new TableRow(new Label { Text = "Color:" }, ColorPicker),
                    new TableRow(new Label { Text = "Members:" }, MembersListBox),
                    new TableRow(new Label { Text = "Plane:" }, PlaneForm),
                    new TableRow(new Label { Text = "Id:" }, IdTextBox),
                }
            };

            Content = Layout;
        }

        private void NavigationButton_Click(object sender, EventArgs e)
        {
            var viewModel = DataContext as BaseViewModel;
            viewModel.SetSFObjectSelection((viewModel.SelectedObject as Assembly).Parent);
        }

        public override RenraNex.Projects.RenraNexObject GetModifiedObject()
        {
            var viewModel = DataContext as BaseViewModel;
            // Edits go onto the result of Duplicate, and Name, Color and Plane are the only values
            // taken from the controls; members and id are not read back.
            var assembly = (viewModel.SelectedObject as Assembly).Duplicate();

            assembly.Name = NameTextBox.Text;
            assembly.Color = ColorPicker.Value.ToSD();
            (assembly as Frame).Plane = PlaneForm.GetModifiedObject();

            return assembly as RenraNex.Assemblies.Assembly;
        }
    }
}

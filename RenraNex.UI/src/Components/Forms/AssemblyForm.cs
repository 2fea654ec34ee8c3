/*
 * Shows an assembly's parent, name, colour, member ids, plane and id in a two-column table, and
 * builds an edited copy from those controls. Parent, name, colour and id are bound to the view
 * model's selected object, cast to an assembly. The member list and the nested plane form are
 * filled once from the assembly passed to the constructor, so that assembly and the selected
 * object should be the same. Clicking the parent button moves the selection up to the parent.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Projects;
using RenraNex.UI.ViewModels;
using RenraNex.Assemblies;

namespace RenraNex.UI.Components.Forms
{
    public class AssemblyForm : SFObjectForm
    {
        #region Private Fields
        private readonly Button StructureButton;
        private readonly TextBox NameTextBox;
        private readonly ColorPicker ColorPicker;
        private readonly ListBox MembersListBox;
        private readonly PlaneForm PlaneForm;
        private readonly TextBox IdTextBox;
        #endregion


        #region Public Properties
        public TableLayout Layout { get; set; }
        #endregion

        #region Constructors
        public AssemblyForm(IPlatformViewModel viewModel, IAssembly assembly) : base(assembly)
        {
            // Create the controls
            StructureButton = new Button
            {
                Cursor = Cursors.Pointer,
            };
            NameTextBox = new TextBox();
            ColorPicker = new ColorPicker();
            // The list is filled once from MemberIds below and does not follow later changes, and
            // saving never reads it back.
            MembersListBox = new ListBox { Height = 62 };
            IdTextBox = new TextBox { ReadOnly = true };

            // Bind the data
            DataContext = viewModel;
            StructureButton.TextBinding.BindDataContext<IPlatformViewModel>(
                bvm => (bvm.SelectedObject as IAssembly).Parent.Name);
            StructureButton.Click += NavigationButton_Click;
            NameTextBox.TextBinding.BindDataContext<IPlatformViewModel>(
                bvm => (bvm.SelectedObject as IAssembly).Name);
            // Converts 0–255 channel bytes to Eto's 0–1 floats, so R=51 gives 0.2, and forces
            // alpha to 1. The back-conversion is null, so colour edits reach an object only
            // through GetModifiedObject.
            ColorPicker.BindDataContext(
                c => c.Value,
                Binding.Property((IPlatformViewModel bvm) => bvm.SelectedObject as IAssembly)
                    .Convert(a => new Color((float)a.Color.R / 255, (float)a.Color.G / 255, (float)a.Color.B / 255, 1f), null));
            foreach (var memberId in assembly.MemberIds)
            {
                MembersListBox.Items.Add(memberId.ToString());
            }
            // Assumes the assembly is also a Frame, where the plane lives; GetModifiedObject makes
            // the same cast when saving.
            PlaneForm = new PlaneForm((assembly as Frame).Plane);
            IdTextBox.TextBinding.BindDataContext<IPlatformViewModel>(
                bvm => (bvm.SelectedObject as IAssembly).Id.ToString());

            // Layout
            var layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(new Label {Text = "Parent:" }, StructureButton),
                    new TableRow(new Label { Text = "Name:" }, NameTextBox),
                    new TableRow(new Label { Text = "Color:" }, ColorPicker),
                    new TableRow(new Label { Text = "Members:" }, MembersListBox),
                    new TableRow(new Label { Text = "Plane:" }, PlaneForm),
                    new TableRow(new Label { Text = "Id:" }, IdTextBox)
                }
            };

            Layout = layout;
            Content = Layout;
        }

        #endregion

        #region Event Handlers
        private void NavigationButton_Click(object sender, System.EventArgs e)
        {
            var bvm = DataContext as IPlatformViewModel;
            // The parent becomes the view model's selected object; it is the same object whose
            // name the button shows.
            bvm.SetSFObjectSelection((bvm.SelectedObject as IAssembly).Parent);
        }
        #endregion

        #region Public Methods
        public override IRenraNexObject GetModifiedObject()
        {
            var assembly = (DataContext as IPlatformViewModel).SelectedObject as IAssembly;
            // Edits a duplicate so the selected assembly stays unchanged. Only name, colour and
            // plane are taken from the form, not members or id.
            var duplicate = assembly.Duplicate();
            duplicate.Name = NameTextBox.Text;
            duplicate.Color = ColorPicker.Value.ToSD();
            (duplicate as Frame).Plane = PlaneForm.GetModifiedObject();
            return duplicate;
        }
        #endregion
    }
}

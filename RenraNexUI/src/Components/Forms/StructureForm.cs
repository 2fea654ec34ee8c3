/*
 * Builds an edit panel for a Structure, with name and id text boxes and a color picker bound to
 * the view model's SelectedObject, plus list boxes filled once with the ids of the structure
 * passed to the constructor. DataContext is set before any binding is made so the bindings resolve
 * against the view model. GetModifiedObject reads the edited name and color from the controls. It
 * applies them to the result of DuplicateStructure, not to the selected object directly.
 */
using System;

using Eto.Drawing;
using Eto.Forms;
using Eto.Wpf;

using RenraNex.Assemblies;
using RenraNex.Structures;

using RenraNexUI.ViewModels;

namespace RenraNexUI.Components.Forms
{
    public class StructureForm : SFObjectForm
    {
        public TableLayout Layout { get; set; }

        private readonly TextBox NameTextBox;

        private readonly ColorPicker ColorPicker;

        private readonly ListBox AssembliesListBox;

        private readonly ListBox MembersListBox;

        private readonly TextBox IdTextBox;


        public StructureForm(BaseViewModel vm, Structure structure) : base(structure)
        {
            // Instantiate ui components

            this.NameTextBox = new TextBox();

            this.ColorPicker = new ColorPicker();

            this.AssembliesListBox = new ListBox()
            {
                Height = 62,
            };

            this.MembersListBox = new ListBox()
            {
                Height = 62,
            };

            this.IdTextBox = new TextBox()
            {
                ReadOnly = true
            };



            // Set the data context
            DataContext = vm;


            // Bind data context

            NameTextBox.TextBinding.BindDataContext((BaseViewModel bvm) => ((bvm.SelectedObject as Structure)).Name);

            // Converts the structure's 0–255 byte channels into Eto's 0–1 float color, so R=255
            // gives 1.0 and R=51 gives 0.2. Only red, green and blue are passed on.
            ColorPicker.BindDataContext((ColorPicker c) => c.Value, Binding.Property((BaseViewModel bvm) => ((bvm.SelectedObject as Structure)))
            .Convert(m => new Color(((float)m.Color.R / 255f), ((float)m.Color.G / 255f), ((float)m.Color.B / 255f))));

            // Populate Assembiles Listbox
            foreach (IAssembly assembly in structure.Assemblies)
            {
                // Filled from the constructor argument rather than the data context, so the list
                // is a one-time snapshot of assembly ids taken when the form is built.
                this.AssembliesListBox.Items.Add(assembly.Id.ToString());
            }

            // Populate Members Listbox
            foreach (Guid memberId in structure.MemberIds)
            {
                this.MembersListBox.Items.Add(memberId.ToString());
            }

            // The id is only displayed, since the box is read-only, and GetModifiedObject never
            // copies it back.
            this.IdTextBox.TextBinding.BindDataContext((BaseViewModel bvm) => ((bvm.SelectedObject as Structure).Id).ToString());


            Layout = new TableLayout()
            {
                Spacing = new Size(5, 5),

                Rows =
                {
                    new TableRow(new Label(){Text="Name:"}, NameTextBox),
                    new TableRow(new Label(){ Text = "Color:"}, ColorPicker),
                    new TableRow(new Label(){Text="Assemblies:"}, AssembliesListBox),
                    new TableRow(new Label(){Text="Members:"}, MembersListBox),
                    new TableRow(new Label(){Text="Id:"}, IdTextBox),

                }
            };


            // Set the content of the form
            Content = Layout;
        }

        /// <summary>
        /// Name and color edits are applied to a duplicate of the selected structure. Every other
        /// property of the result is whatever DuplicateStructure produced.
        /// </summary>
        public override RenraNex.Projects.RenraNexObject GetModifiedObject()
        {
            // Place holder main view model object
            BaseViewModel viewModel = (DataContext as BaseViewModel);
            // Copy the base object and cast as a structure
            Structure structure = ((((viewModel.SelectedObject)) as Structure).DuplicateStructure());
            // Change the name based on the text box
            structure.Name = NameTextBox.Text;

            // Change the color
            structure.Color = ColorPicker.Value.ToSD();

            return structure;
        }
    }
}

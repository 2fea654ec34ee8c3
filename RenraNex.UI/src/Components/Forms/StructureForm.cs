/*
 * Edits a Structure through a form of labelled rows. Name, colour and Id are bound to the view
 * model's SelectedObject cast to Structure, while the assemblies and members lists are filled once
 * from the structure passed to the constructor. GetModifiedObject takes the result of Duplicate on
 * the selected structure and sets its name and colour from the controls.
 */
using RenraNex.UI.ViewModels;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Structures;
using STUDIO.Units.Conversion;
using STUDIO.Core.Geometry;
using System;
using STUDIO.Units;
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Projects;
using RenraNex.UI.Components.Panels;

namespace RenraNex.UI.Components.Forms
{
    public class StructureForm : SFObjectForm
    {
        private readonly TextBox NameTextBox;
        private readonly ColorPicker ColorPicker;
        private readonly ListBox AssembliesListBox;
        private readonly ListBox MembersListBox;
        private readonly TextBox IdTextBox;

        public TableLayout Layout { get; set; }

        public StructureForm(IPlatformViewModel vm, Structure structure) : base(structure)
        {
            NameTextBox = new TextBox();
            ColorPicker = new ColorPicker();
            AssembliesListBox = new ListBox { Height = 62 };
            MembersListBox = new ListBox { Height = 62 };
            IdTextBox = new TextBox { ReadOnly = true };

            // The bindings below read SelectedObject through this view model, not the
            // constructor's structure argument. The colour binding is given only a forward
            // conversion, which scales each 0–255 channel to 0–1 with alpha fixed at 1 (for
            // example, R 255 gives 1.0 and 51 gives 0.2).
            DataContext = vm; //Set the view model

            //Name binding
            NameTextBox.TextBinding.BindDataContext<IPlatformViewModel>(bvm => (bvm.SelectedObject as Structure).Name);

            //Color binding
            ColorPicker.BindDataContext(c => c.Value, Binding.Property((IPlatformViewModel bvm) => bvm.SelectedObject as Structure).Convert(m => new Eto.Drawing.Color(m.Color.R / 255f, m.Color.G / 255f, m.Color.B / 255f, 1))); // gets the color

            //Assemblies binding
            foreach(var assembly in structure.Assemblies)
            {
                // Filled once from the argument and showing Ids only, so these lists do not follow
                // later changes to SelectedObject.
                AssembliesListBox.Items.Add(assembly.Id.ToString());
            }

            //Members binding
            foreach (Guid memberId in structure.MemberIds)
            {
                MembersListBox.Items.Add(memberId.ToString());
            }

            //Id binding
            IdTextBox.TextBinding.BindDataContext<IPlatformViewModel>(bvm => (bvm.SelectedObject as Structure).Id.ToString());

            Layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                    {
                        new TableRow(new Label { Text = "Name:"        }, NameTextBox       ),
                        new TableRow(new Label { Text = "Color:"       }, ColorPicker       ),
                        new TableRow(new Label { Text = "Assemblies:"  }, AssembliesListBox ),
                        new TableRow(new Label { Text = "Members:"     }, MembersListBox    ),
                        new TableRow(new Label { Text = "Id:"          }, IdTextBox         )
                    }
            };
            Content = Layout;
        }

        /// <summary>
        /// Requires DataContext to be an IPlatformViewModel whose SelectedObject is a Structure.
        /// The picker's colour goes back through ToSD, and the assemblies and members lists are not
        /// read from the form.
        /// </summary>
        public override IRenraNexObject GetModifiedObject()
        {
            //Get the current updated model structure
            var selectedStructure = (DataContext as IPlatformViewModel).SelectedObject as Structure;

            var updatedStructure = selectedStructure.Duplicate();
            updatedStructure.Name = NameTextBox.Text;
            updatedStructure.Color = ColorPicker.Value.ToSD();
            return updatedStructure;
        }
    }
}

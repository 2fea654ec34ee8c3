using System;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Geometry.Units;
using RenraNex.UI.ViewModels;
using System.Drawing;
using RenraNex.Stud.Machines;
using Eto.Forms;
using Eto.Drawing;

namespace RenraNex.UI.Components.Forms
{
    /// <summary>
    /// Unlike the other forms, the DataContext here is the platform view model, and the member
    /// being edited is its SelectedObject.
    /// </summary>
    public partial class MemberForm : SFObjectForm
    {
        public TableLayout Layout { get; }

        // Declare fields for controls
        private readonly Button StructureButton;
        private readonly Button AssemblyButton;
        private readonly TextBox NameTextBox;
        private readonly ColorPicker ColorPicker;
        private readonly DropDown MemberTypeDropDown;
        private readonly NumericStepper PriorityNumericStepper;
        private readonly TextBox IdTextBox;

        private void NavigationButton_Click(object sender, EventArgs e)
        {
            // Get the ViewModel from the form's DataContext
            var viewModel = this.DataContext as IPlatformViewModel;
            // Buttons are told apart by ID, and any other ID leaves the selection unchanged.
            switch ((sender as Eto.Forms.Button).ID)
            {
                case "NavigateToStructure":
                    // Set the selected object to the Structure that the member belongs to
                    viewModel.SetSFObjectSelection((viewModel.SelectedObject as Member).Structure);
                    break;
                case "NavigateToAssembly":
                    // Set the selected object to the Assembly that the member belongs to
                    viewModel.SetSFObjectSelection((viewModel.SelectedObject as Member).Assembly);
                    break;
            }
        }

        public override IRenraNexObject GetModifiedObject()
        {
            // Get the ViewModel from the form's DataContext
            var viewModel = this.DataContext as IPlatformViewModel;
            // Get the original Member instance
            Member originalMember = viewModel.SelectedObject as Member;
            // Create a duplicate of the original Member instance
            Member modifiedMember = originalMember.Duplicate();

            // Update the properties of the Member instance with values from the form controls
            modifiedMember.Name = NameTextBox.Text;
            modifiedMember.Color = ColorPicker.Value.ToSD();
            // The drop-down index is used directly as an index into ActiveProject.MemberTypes, so
            // both must list types in the same order.
            modifiedMember.MemberTypeId = RenraNexProject.ActiveProject.MemberTypes.ElementAt(MemberTypeDropDown.SelectedIndex).Id;
            // NumericStepper.Value is a double, and the cast truncates toward zero (2.9 becomes
            // 2).
            modifiedMember.Priority = (int)PriorityNumericStepper.Value;

            // Return the modified Member instance
            return modifiedMember;
        }
    }
}

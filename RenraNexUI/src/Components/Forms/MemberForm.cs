/*
 * Editing form for the selected member. It reads the view model from its DataContext, and
 * GetModifiedObject builds an edited copy of that member from the controls' current values,
 * leaving the original unchanged. The navigation buttons move the view model's selection to the
 * member's structure or to its assembly, picked by the clicked button's ID.
 */
using Eto.Drawing;
using Eto.Forms;
using Eto.Wpf;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNexUI.ViewModels;
using System;

namespace RenraNexUI.Components.Forms
{
    public class MemberForm : SFObjectForm
    {
        private readonly Button StructureButton;
        private readonly Button AssemblyButton;

        private readonly TextBox NameTextBox;
        private readonly ColorPicker ColorPicker;
        private readonly DropDown MemberTypeDropDown;
        private readonly NumericStepper PriorityNumericStepper;
        private readonly TripleForm NormalTripleForm;
        private readonly LineForm AnalyticalAxisLineForm;

        private readonly TextBox IdTextBox;

        public TableLayout Layout { get; }

        private void NavigationButton_Click(object sender, EventArgs e)
        {
            var vm = this.DataContext as BaseViewModel;
            // The button ID picks the target; an ID that matches neither case does nothing.
            switch ((sender as Button).ID)
            {
                case "NavigateToStructure": vm.SetSFObjectSelection((vm.SelectedObject as Member).Structure); break;
                case "NavigateToAssembly": vm.SetSFObjectSelection((vm.SelectedObject as Member).Assembly as RenraNex.Assemblies.Assembly); break;
            }
        }
        public override RenraNexObject GetModifiedObject()
        {
            var vm = this.DataContext as BaseViewModel;

            // The edits go into a duplicate, so the selected member stays unchanged until the
            // caller applies the result.
            Member modifiedMember = (vm.SelectedObject as Member).Duplicate();

            modifiedMember.Name = NameTextBox.Text;
            modifiedMember.Color = ColorPicker.Value.ToSD();
            // The dropdown index is used directly as an index into MemberTypes, so the dropdown
            // entries must be in the same order as that list.
            modifiedMember.MemberTypeId = TypeLibrary.Instance.MemberTypes[MemberTypeDropDown.SelectedIndex].Id;
            // The cast drops the fraction of the stepper value, for example 2.7 becomes 2.
            modifiedMember.Priority = (int)PriorityNumericStepper.Value;
            // The nested forms supply their own edited values for the normal and the analytical
            // axis.
            modifiedMember.Normal = NormalTripleForm.GetModifiedObject();
            modifiedMember.AnalyticalAxis = AnalyticalAxisLineForm.GetModifiedObject();

            return modifiedMember;
        }
    }
}

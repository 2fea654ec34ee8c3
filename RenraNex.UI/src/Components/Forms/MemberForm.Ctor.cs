// MemberForm's constructor: the member's fields bound to the view model's selected member, as StructureForm does.
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.UI.ViewModels;

namespace RenraNex.UI.Components.Forms
{
    public partial class MemberForm
    {
        /// <summary>
        /// Name and colour follow the view model's SelectedObject, while the member passed in sets
        /// the type, priority and Id once.
        /// </summary>
        public MemberForm(IPlatformViewModel vm, Member member) : base(member)
        {
            StructureButton = new Button { ID = "NavigateToStructure", Text = "Structure" };
            AssemblyButton = new Button { ID = "NavigateToAssembly", Text = "Assembly" };
            // Both buttons share one handler, which tells them apart by ID, so these IDs must
            // match its switch cases.
            StructureButton.Click += NavigationButton_Click;
            AssemblyButton.Click += NavigationButton_Click;
            NameTextBox = new TextBox();
            ColorPicker = new ColorPicker();
            MemberTypeDropDown = new DropDown();
            PriorityNumericStepper = new NumericStepper { DecimalPlaces = 0 };
            IdTextBox = new TextBox { ReadOnly = true };

            // The drop-down lists the project's member types in table order, which GetModifiedObject reads back by index.
            int index = 0;
            foreach (var memberType in RenraNexProject.ActiveProject.MemberTypes)
            {
                MemberTypeDropDown.Items.Add(memberType.Name);
                if (memberType.Id == member.MemberTypeId) MemberTypeDropDown.SelectedIndex = index;
                // The index counts every type, matched or not, so it stays equal to the item's
                // position in the drop-down.
                index++;
            }

            // The bindings below resolve against this view model, so SelectedObject must be a
            // Member or the casts yield null.
            DataContext = vm;
            NameTextBox.TextBinding.BindDataContext<IPlatformViewModel>(bvm => (bvm.SelectedObject as Member).Name);
            // Byte channels are scaled to 0–1 floats, for example 255 becomes 1.0, and alpha is
            // always 1.
            ColorPicker.BindDataContext(c => c.Value, Binding.Property((IPlatformViewModel bvm) => bvm.SelectedObject as Member).Convert(m => new Color(m.Color.R / 255f, m.Color.G / 255f, m.Color.B / 255f, 1)));
            // These are plain assignments rather than bindings, so they keep the passed member's
            // values if the selection changes.
            PriorityNumericStepper.Value = member.Priority;
            IdTextBox.Text = member.Id.ToString();

            Layout = new TableLayout
            {
                Spacing = new Size(5, 5),
                Rows =
                {
                    new TableRow(StructureButton, AssemblyButton),
                    new TableRow(new Label { Text = "Name:" }, NameTextBox),
                    new TableRow(new Label { Text = "Color:" }, ColorPicker),
                    new TableRow(new Label { Text = "Member Type:" }, MemberTypeDropDown),
                    new TableRow(new Label { Text = "Priority:" }, PriorityNumericStepper),
                    new TableRow(new Label { Text = "Id:" }, IdTextBox)
                }
            };
            Content = Layout;
        }
    }
}

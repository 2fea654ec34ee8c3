/*
 * Shows the type library's machine, member and connection types as three collapsible list boxes,
 * each with an Edit, Clone and Delete context menu. RefreshTypeLibraryView builds the whole view
 * from TypeLibrary.Instance and replaces the panel's content. It runs at construction and again on
 * each library update event. The expanded state of each section is kept in fields, so a rebuild
 * reopens the same sections. The static update event is detached on unload.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Eto.Forms;

using RenraNex.Projects;

using RenraNexUI.ViewModels;

namespace RenraNexUI.Components
{
    public class TypeLibraryPanel : Panel
    {
        private BaseViewModel viewModel;
        private ListBox machineTypesListBox;
        private ListBox memberTypesListBox;
        private ListBox connectionTypesListBox;

        /// <summary>
        /// The built-in Id lists are read once when the panel is created and passed to every
        /// context menu command for their category.
        /// </summary>
        private List<System.Guid> builtinMachines = TypeLibrary.Instance.BuiltinMachineTypeIds;
        /// <summary>
        /// The expander's ExpandedChanged handler writes this and the next rebuild reads it; false
        /// means the section starts collapsed.
        /// </summary>
        private bool machinesPanelExpanded = false;

        private List<System.Guid> builtinMemberTypes = TypeLibrary.Instance.BuiltinMemberTypeIds;
        private bool memberTypesPanelExpanded = false;

        private List<System.Guid> builtinConnectionTypes = TypeLibrary.Instance.BuiltinConnectionTypeIds;
        private bool connectionTypesPanelExpanded = false;


        public TypeLibraryPanel(BaseViewModel vm)
        {
            viewModel = vm;
            DataContext = viewModel;

            // The event is static, so without the unload handler the library would keep a
            // reference to this panel and keep refreshing it.
            TypeLibrary.OnTypeLibraryUpdated += TypeLibrary_OnTypeLibraryUpdated;
            RefreshTypeLibraryView();

            UnLoad += TypeLibraryPanel_UnLoad;
        }
        private void TypeLibraryPanel_UnLoad(object sender, System.EventArgs e)
        {
            TypeLibrary.OnTypeLibraryUpdated -= TypeLibrary_OnTypeLibraryUpdated;
            UnLoad -= TypeLibraryPanel_UnLoad;
        }

        private void RefreshTypeLibraryView()
        {
            // Machines
            var machines = TypeLibrary.Instance.Machines;
            // The list box is stored in its field before BuildContextMenu runs, because that
            // method reads the fields. The other categories' fields may still hold older boxes or
            // null at that point, but only the requested category's entry is used.
            machineTypesListBox = new ListBox()
            {
                DataStore = from machine in machines
                            select new ListItem { Key = machine.Id.ToString(), Text = machine.Name },
            };
            machineTypesListBox.ContextMenu = BuildContextMenu(CategoryType.MachineTypes);

            var machinesExpander = new Expander
            {
                Header = new Label { Text = "Machines" },
                Expanded = machinesPanelExpanded,
                Content = new GroupBox { Content = machineTypesListBox }
            };
            // Records the user's toggle so the next rebuild restores it.
            machinesExpander.ExpandedChanged += (object expander, EventArgs e) => machinesPanelExpanded = (expander as Expander).Expanded;

            // Member Types
            var memberTypes = TypeLibrary.Instance.MemberTypes;
            memberTypesListBox = new ListBox()
            {
                DataStore = from memberType in memberTypes
                            select new ListItem { Key = memberType.Id.ToString(), Text = memberType.Name },
            };
            memberTypesListBox.ContextMenu = BuildContextMenu(CategoryType.MemberTypes);

            var memberTypesExpander = new Expander
            {
                Header = new Label { Text = "Member Types" },
                Expanded = memberTypesPanelExpanded,
                Content = new GroupBox { Content = memberTypesListBox }
            };
            memberTypesExpander.ExpandedChanged += (object expander, EventArgs e) => memberTypesPanelExpanded = (expander as Expander).Expanded;

            // Connection Types
            var connectionTypes = TypeLibrary.Instance.ConnectionTypes;
            connectionTypesListBox = new ListBox()
            {
                DataStore = from connectionType in connectionTypes
                            select new ListItem { Key = connectionType.Id.ToString(), Text = connectionType.Name },
            };
            connectionTypesListBox.ContextMenu = BuildContextMenu(CategoryType.ConnectionTypes);

            var connectionTypeExpander = new Expander
            {
                Header = new Label { Text = "Connection Types" },
                Expanded = connectionTypesPanelExpanded,
                Content = new GroupBox { Content = connectionTypesListBox }
            };
            connectionTypeExpander.ExpandedChanged += (object expander, EventArgs e) => connectionTypesPanelExpanded = (expander as Expander).Expanded;


            TableLayout layout = new TableLayout()
            {
                Rows  =
                {
                    new TableRow(machinesExpander),
                    new TableRow(memberTypesExpander),
                    new TableRow(connectionTypeExpander),
                    new TableRow(new Panel(){Height=10})
                }
            };

            // Wrapping the layout in a Scrollable lets the sections scroll once expanded beyond
            // the panel's height.
            Content = new Scrollable() { Content = layout };
        }

        private void TypeLibrary_OnTypeLibraryUpdated(object sender, System.EventArgs e)
        {
            RefreshTypeLibraryView();
        }

        private ContextMenu BuildContextMenu(CategoryType category)
        {
            // store category type specific components for use in context menu
            var categoryMap = new Dictionary<CategoryType, (object typeLibraryCategory, ListBox listBox, List<System.Guid> builtIns)>
            {
                {CategoryType.MachineTypes, (TypeLibrary.Instance.Machines, machineTypesListBox, builtinMachines) },
                {CategoryType.MemberTypes, (TypeLibrary.Instance.MemberTypes, memberTypesListBox, builtinMemberTypes) },
                {CategoryType.ConnectionTypes, (TypeLibrary.Instance.ConnectionTypes, connectionTypesListBox, builtinConnectionTypes) }
            };

            // Only the three listed categories are handled. Any other value is logged against the
            // active project and raises an exception, so no menu is built.
            if (!categoryMap.TryGetValue(category, out var categoryComps))
            {
                RenraNex.Logging.Log.Error(viewModel.ActiveProject, "FFD1CFAF-8D12-4555-B715-20B1916A00AB", $"Unknown type category provided: {category}");
                throw new System.Exception($"Unknown type category provided: {category}");
            }

            var contextMenu = new ContextMenu();

            // The three items share the category's list box, library collection and built-in Ids
            // and differ only in the command type; the collection is passed as object.
            contextMenu.Items.Add(new ButtonMenuItem
            {
                Text = "Edit",
                Command = new ContextMenuCommand(viewModel, categoryComps.listBox, categoryComps.typeLibraryCategory, category, categoryComps.builtIns, ContextMenuCommandType.Edit)
            });

            contextMenu.Items.Add(new ButtonMenuItem
            {
                Text = "Clone",
                Command = new ContextMenuCommand(viewModel, categoryComps.listBox, categoryComps.typeLibraryCategory, category, categoryComps.builtIns, ContextMenuCommandType.Clone)
            });

            contextMenu.Items.Add(new ButtonMenuItem
            {
                Text = "Delete",
                Command = new ContextMenuCommand(viewModel, categoryComps.listBox, categoryComps.typeLibraryCategory, category, categoryComps.builtIns, ContextMenuCommandType.Delete)
            });

            return contextMenu;
        }
    }
}

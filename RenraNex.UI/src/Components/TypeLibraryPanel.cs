/*
 * Shows the machine, member and connection types held by the TypeLibrary singleton as three
 * collapsible lists, each with an Edit/Clone/Delete context menu. The constructor subscribes to
 * the static OnTypeLibraryUpdated event and builds the view. Each update then rebuilds every
 * control from scratch. The three expanded flags live outside the controls, so each section's open
 * or closed state carries over to the next rebuild. Unloading unsubscribes, so a panel that is
 * gone no longer rebuilds on library updates.
 */
using Eto.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenraNex.Projects;
using RenraNex.UI.ViewModels;
using RenraNex.Machines;
using RenraNex.Members;
using STUDIO.Core.DataStructures;
using RenraNex.Connections;
using RenraNex.Logging;
using Eto.Drawing;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.UI.Components
{
  public class TypeLibraryPanel : Panel
  {
    BaseViewModel viewModel;
    ListBox machineTypesListBox;
    /// <summary>
    /// These flags start false, so the first build shows all sections collapsed; later builds copy
    /// them into the new expanders.
    /// </summary>
    bool machinesPanelExpanded;
    ListBox memberTypesListBox;
    bool memberTypesPanelExpanded;
    ListBox connectionTypesListBox;
    bool connectionTypesPanelExpanded;

    /// <summary>
    /// These fields are assigned only once, when the panel is created, and are then passed
    /// unchanged to every context menu command.
    /// </summary>
    List<Guid> builtinMachines = TypeLibrary.Instance.BuiltinMachineTypeIds;
    List<Guid> builtinMemberTypes = TypeLibrary.Instance.BuiltinMemberTypeIds;
    List<Guid> builtinConnectionTypes = TypeLibrary.Instance.BuiltinConnectionTypeIds;

    public TypeLibraryPanel(BaseViewModel vm)
    {
      viewModel = vm;

      DataContext = viewModel;

      TypeLibrary.OnTypeLibraryUpdated += TypeLibrary_OnTypeLibraryUpdated;

      RefreshTypeLibraryView();

      UnLoad += TypeLibraryPanel_UnLoad;
    }

    private void TypeLibraryPanel_UnLoad(object sender, EventArgs e)
    {
      TypeLibrary.OnTypeLibraryUpdated -= TypeLibrary_OnTypeLibraryUpdated;
      // Removing this handler as well means a second UnLoad does not run the unsubscribe again.
      UnLoad -= TypeLibraryPanel_UnLoad;
    }

    private void RefreshTypeLibraryView()
    {
      Table<IMachine> machines = TypeLibrary.Instance.Machines;
      // Key holds the type's Guid as a string and Text its Name, so a selected item can be matched
      // back to its type by Id.
      IEnumerable<ListItem> machineItems = machines.Select(machine => new ListItem { Key = machine.Id.ToString(), Text = machine.Name });
      // The field must be replaced before BuildContextMenu runs, because that method reads the
      // field and hands the list box to the commands.
      machineTypesListBox = new ListBox() { DataStore = machineItems };
      machineTypesListBox.ContextMenu = this.BuildContextMenu(CategoryType.MachineTypes);

      Expander machinesInfoExpander = new Expander() { Header = new Label { Text = "Machines" }, Expanded = machinesPanelExpanded, Content = new GroupBox() { Content = machineTypesListBox } };
      // Writing the state back to the field is what lets the next rebuild reopen this section as
      // the user left it.
      machinesInfoExpander.ExpandedChanged += (expander, e) => { machinesPanelExpanded = (expander as Expander).Expanded; };

      Table<IMemberType> memberTypes = TypeLibrary.Instance.MemberTypes;
      IEnumerable<ListItem> memberTypeItems = memberTypes.Select(memberType => new ListItem { Key = memberType.Id.ToString(), Text = memberType.Name });
      memberTypesListBox = new ListBox() { DataStore = memberTypeItems };
      memberTypesListBox.ContextMenu = this.BuildContextMenu(CategoryType.MemberTypes);

      Expander memberTypesInfoExpander = new Expander() { Header = new Label { Text = "Member Types" }, Expanded = memberTypesPanelExpanded, Content = new GroupBox() { Content = memberTypesListBox } };
      memberTypesInfoExpander.ExpandedChanged += (expander, e) => { memberTypesPanelExpanded = (expander as Expander).Expanded; };

      Table<IConnectionType> connectionTypes = TypeLibrary.Instance.ConnectionTypes;
      IEnumerable<ListItem> connectionTypeItems = connectionTypes.Select(connectionType => new ListItem { Key = connectionType.Id.ToString(), Text = connectionType.Name });
      connectionTypesListBox = new ListBox() { DataStore = connectionTypeItems };
      connectionTypesListBox.ContextMenu = this.BuildContextMenu(CategoryType.ConnectionTypes);

      Expander connectionTypesInfoExpander = new Expander() { Header = new Label { Text = "Connection Types" }, Expanded = connectionTypesPanelExpanded, Content = new GroupBox() { Content = connectionTypesListBox } };
      connectionTypesInfoExpander.ExpandedChanged += (expander, e) => { connectionTypesPanelExpanded = (expander as Expander).Expanded; };

      // Replacing Content drops the previous controls entirely. The final 10-pixel panel only adds
      // space below the last expander.
      Content = new Scrollable()
      {
        Content = new TableLayout()
        {
          Rows =
          {
            new TableRow( machinesInfoExpander ),
            new TableRow( memberTypesInfoExpander ),
            new TableRow( connectionTypesInfoExpander ),
            new TableRow( new Panel() { Height = 10 } )
          }
        }
      };
    }

    /// <summary>
    /// Any library change, whichever category it touches, rebuilds all three lists.
    /// </summary>
    private void TypeLibrary_OnTypeLibraryUpdated(object sender, EventArgs e)
    {
      RefreshTypeLibraryView();
    }

    private ContextMenu BuildContextMenu(CategoryType category)
    {
      // The table is rebuilt on every call from the current fields, so entries for lists not yet
      // created in this refresh may hold old or null list boxes. Only the requested category's
      // entry is used, so this does no harm.
      Dictionary<CategoryType, (object, ListBox, List<Guid>)> lookup = new Dictionary<CategoryType, (object, ListBox, List<Guid>)> {
        { CategoryType.MachineTypes,    (TypeLibrary.Instance.Machines,         machineTypesListBox,        this.builtinMachines) },
        { CategoryType.MemberTypes,     (TypeLibrary.Instance.MemberTypes,      memberTypesListBox,         this.builtinMemberTypes) },
        { CategoryType.ConnectionTypes, (TypeLibrary.Instance.ConnectionTypes,  connectionTypesListBox,     this.builtinConnectionTypes) }
      };

      // The three categories above are the only ones accepted. Any other value is logged against
      // the active project and then aborts the build with an exception.
      if (!lookup.TryGetValue(category, out var grabbedCategory))
      {
        Log.Error(viewModel.ActiveProject, "FFD1CFAF-8D12-4555-B715-20B1916A00AB", $"Unknown type category provided: {category}");
        throw new Exception($"Unknown type category provided: {category}");
      }

      ContextMenu contextMenu = new ContextMenu();

      // The three commands get identical arguments and differ only in command type. Item1 is the
      // library table passed as an object, Item2 the list box, and Item3 the builtin Id list.
      contextMenu.Items.Add(new ButtonMenuItem() { Text = "Edit",    Command = new ContextMenuCommand(this.viewModel, grabbedCategory.Item2, grabbedCategory.Item1, category, grabbedCategory.Item3, ContextMenuCommandType.Edit) });
      contextMenu.Items.Add(new ButtonMenuItem() { Text = "Clone",   Command = new ContextMenuCommand(this.viewModel, grabbedCategory.Item2, grabbedCategory.Item1, category, grabbedCategory.Item3, ContextMenuCommandType.Clone) });
      contextMenu.Items.Add(new ButtonMenuItem() { Text = "Delete",  Command = new ContextMenuCommand(this.viewModel, grabbedCategory.Item2, grabbedCategory.Item1, category, grabbedCategory.Item3, ContextMenuCommandType.Delete) });

      return contextMenu;
    }
  }
}

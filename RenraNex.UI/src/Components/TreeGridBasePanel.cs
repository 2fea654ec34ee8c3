/*
 * Keeps a tree grid's root rows in step with the active project's structures. The constructor
 * hooks the view model's property changes and the project's Structures add, remove and replace
 * events, then calls the subclass's BuildTreeGridView, which must assign treeGridView because
 * every handler reloads it. Each event edits rootItems through the abstract AddStructureToTree or
 * RemoveStructureFromTree and then reloads the grid. Rows are found by the Guid stored in each
 * root item's Tag. Unload detaches the handlers, and Load hooks the project events again.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Eto.Forms;
using STUDIO.Core.DataStructures;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Abstractions;
using STUDIO.Core.DataStructures.Trees.TreeGridViews;
using STUDIO.Core.Geometry;
using STUDIO.Core.Sorting;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Queries.Properties.Members;
using RenraNex.Structures;
using RenraNex.UI.ViewModels;

namespace RenraNex.UI.Components;

public abstract class TreeGridBasePanel : Panel
{

    #region TreeGridView

    internal IPlatformViewModel viewModel;
    internal TreeGridView treeGridView;
    internal TreeGridItemCollection rootItems = new();

    private RenraNexProject _activeProject;

    public abstract void BuildTreeGridView();

    #endregion

    public TreeGridBasePanel(IPlatformViewModel vm)
    {
        viewModel = vm;
        DataContext = viewModel;

        #region activeProject

        SetActiveProject(viewModel.ActiveProject);
        viewModel.PropertyChanged += ViewModel_PropertyChanged;

        #endregion

        // This virtual call runs before a subclass's constructor body, so the override cannot rely
        // on fields that constructor sets.
        BuildTreeGridView();

        UnLoad += TreeGridBasePanel_UnLoad;
        Load += TreeGridBasePanel_Load;
    }

    /// <summary>
    /// Hooks the project's structure events again when the panel is loaded after an unload.
    /// </summary>
    private void TreeGridBasePanel_Load(object? sender, EventArgs e)
    {
        // SetActiveProject unhooks before hooking, so reusing the same project leaves one
        // subscription per event; removing and then adding the UnLoad handler likewise leaves
        // exactly one.
        SetActiveProject(_activeProject!);
        UnLoad -= TreeGridBasePanel_UnLoad;
        UnLoad += TreeGridBasePanel_UnLoad;
    }

    private void TreeGridBasePanel_UnLoad(object? sender, EventArgs e)
    {
        viewModel.PropertyChanged -= ViewModel_PropertyChanged;
        if (_activeProject != null)
        {
            UnhookProjectEvents(_activeProject);
        }
        UnLoad -= TreeGridBasePanel_UnLoad;
    }

    #region Event handling

    /// <summary>
    /// Unhooking the previous project first keeps its events from reaching this panel; a null
    /// project would throw when its Structures is read.
    /// </summary>
    public void SetActiveProject(RenraNexProject project)
    {
        if (_activeProject != null)
        {
            UnhookProjectEvents(_activeProject);
        }

        _activeProject = project;
        HookProjectEvents(_activeProject);
    }

    private void HookProjectEvents(RenraNexProject project)
    {
        project.Structures.OnAddItem += OnAddStructure;
        project.Structures.OnRemoveItem += OnRemoveStructure;
        project.Structures.OnReplaceItem += OnReplaceStructure;
    }

    private void UnhookProjectEvents(RenraNexProject project)
    {
        project.Structures.OnAddItem -= OnAddStructure;
        project.Structures.OnRemoveItem -= OnRemoveStructure;
        project.Structures.OnReplaceItem -= OnReplaceStructure;
    }

    #region Projects

    private void OnReplaceStructure(object sender, Guid id)
    {
        var structure = _activeProject!.Structures[id];

        if (structure != null)
        {
            // Removing and then inserting at the old index keeps the row's position; if no row
            // matched, index is -1, the same value the parameter defaults to.
            var index = RemoveStructureFromTree(id);
            AddStructureToTree(structure, index);
        }

        treeGridView.ReloadData();
    }

    private void OnRemoveStructure(object sender, Guid id)
    {
        RemoveStructureFromTree(id);

        treeGridView.ReloadData();
    }

    private void OnAddStructure(object sender, Guid id)
    {
        var structure = _activeProject!.Structures[id];

        if (structure != null)
        {
            AddStructureToTree(structure);
        }

        treeGridView.ReloadData();
    }

    #endregion

    #endregion

    #region Methods

    #region Events

    /// <summary>
    /// When the project changes, the old rows are cleared, because they belong to the previous
    /// project, and the new project's structures are added.
    /// </summary>
    private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IPlatformViewModel.ActiveProject))
        {
            SetActiveProject(viewModel.ActiveProject);
            rootItems.Clear();
            foreach (var structure in viewModel.ActiveProject.Structures)
                AddStructureToTree(structure);
            treeGridView.ReloadData();
        }
    }

    public abstract void AddStructureToTree(Structure structure, int index = -1);

    public int RemoveStructureFromTree(Guid id)
    {
        // Only the first match is removed; a root item that is not a TreeGridItem, or whose Tag is
        // not a Guid, makes this cast throw.
        var match = rootItems.FirstOrDefault(item => (Guid)((item as TreeGridItem)!.Tag) == id);
        int index = -1;
        
        if (match is not null)
        {
            index = rootItems.IndexOf(match);
            rootItems.RemoveAt(index);
        }

        // Returns -1 when nothing matched; for rows A, B and C, removing B returns 1 and C moves
        // up to index 1.
        return index;
    }

    #endregion

    #endregion

}

/*
 * Base for panels that show the active project's structures as top-level rows of a TreeGridView
 * and keep them in step with the view model. The constructor subscribes to PropertyChanged and
 * then calls BuildTreeGridView, which subclasses implement to create treeGridView over rootItems.
 * AddStructureToTree is the subclass hook for inserting one structure's row. Property changes
 * clear, add, remove or replace rows in rootItems and then reload the grid, and unloading detaches
 * both handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Eto.Forms;

using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;

using RenraNexUI.ViewModels;

namespace RenraNexUI.Components
{
    public abstract class TreeGridBasePanel : Panel
    {
        internal BaseViewModel viewModel;
        internal TreeGridView treeGridView;
        /// <summary>
        /// The field initializer creates this before the constructor body runs, so it already
        /// exists when BuildTreeGridView is called.
        /// </summary>
        internal TreeGridItemCollection rootItems = new TreeGridItemCollection();

        public TreeGridBasePanel(BaseViewModel vm)
        {
            viewModel = vm;
            DataContext = viewModel;

            viewModel.PropertyChanged += ViewModel_PropertyChanged;
            // BuildTreeGridView must assign treeGridView, since each handled property change below
            // calls ReloadData on it.
            BuildTreeGridView();

            UnLoad += TreeGridBasePanel_UnLoad;
        }

        // The view is left defined but empty so child views may define a custom implementation
        public abstract void BuildTreeGridView();

        // The view is left defined but empty so child views may define a custom implementation
        public abstract void AddStructureToTree(Structure structure, int index = -1);

        private void TreeGridBasePanel_UnLoad(object sender, System.EventArgs e)
        {
            viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            this.UnLoad -= TreeGridBasePanel_UnLoad;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(RenraNexUI.ViewModels.BaseViewModel.ActiveProject):
                    rootItems.Clear();
                    foreach (var structure in viewModel.ActiveProject.Structures)
                        AddStructureToTree(structure);
                    treeGridView.ReloadData();
                    break;
                case nameof(RenraNexUI.ViewModels.BaseViewModel.StructuresAdded):
                    // For these notifications the view model passes the changed list as sender
                    // rather than itself, and the as casts rely on that.
                    List<Structure> structures = sender as List<Structure>;
                    structures.ForEach(structure => AddStructureToTree(structure));
                    treeGridView.ReloadData();
                    break;
                case nameof(RenraNexUI.ViewModels.BaseViewModel.StructuresRemoved):
                    List<System.Guid> structureIds = sender as List<System.Guid>;
                    structureIds.ForEach(guid => RemoveStructureFromTree(guid));
                    treeGridView.ReloadData();
                    break;
                case nameof(RenraNexUI.ViewModels.BaseViewModel.StructuresReplaced):
                    List<Structure> structuresToReplace = sender as List<Structure>;

                    // Each replacement goes back where the old row was. With rows tagged A, B, C,
                    // replacing B removes index 1 and re-adds at 1. A structure not in the tree
                    // yields -1, which is also AddStructureToTree's default index.
                    for (int i = 0; i < structuresToReplace.Count; i++)
                    {
                        // Get the original structure's index
                        int index = RemoveStructureFromTree(structuresToReplace[i].Id);

                        // Replace the structure within the tree view
                        AddStructureToTree(structuresToReplace[i], index);
                    }

                    treeGridView.ReloadData();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes structure, tree grid item tagged with the provided Structure Id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns>The index within the tree view that the item was removed from.</returns>
        public int RemoveStructureFromTree(Guid id)
        {
            // Every root item's Tag is unboxed as a Guid, so rows added by subclasses must be
            // tagged with their structure Id.
            var existingItem = rootItems.FirstOrDefault(item => (Guid)(((item as TreeGridItem).Tag)) == id);
            int index = -1;

            if (existingItem != null) 
            {
                index = rootItems.IndexOf(existingItem);
                rootItems.RemoveAt(index);
            }  

            return index;
        }
    }
}

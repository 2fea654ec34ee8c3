/*
 * Base for list-box context menu commands on assets: it holds the type library, the list box whose
 * selected key names the asset, the asset type string, and the dialog controls that each subclass
 * fills in when the command runs.
 */
using Eto.Forms;
using RenraNex.Machines;
using RenraNex.Projects;
using RenraNex.UI.ViewModels;
using System;
using System.Collections.Generic;

namespace RenraNex.UI.Components.Commands
{
    internal class BaseAssetContextMenu : Command
    {
        public delegate IEnumerable<object> DelegateRefreshDataStore();
        public Guid AssetId { get; set; }
        public AssetClass AssetClass { get; set; }
        public string AssetType { get; set; }
        public string AssetName { get; set; }
        public Dialog Dialog { get; set; }
        public ProgressBar ProgressBar { get; set; }
        public Button ActionButton { get; set; }
        public Button CancelButton { get; set; }

        public ListBox TypesListBox { get; set; }
        public TypeLibrary TypeLibrary { get; set; }
        public IPlatformViewModel ViewModel { get; set; }

        public BaseAssetContextMenu(IPlatformViewModel viewModel, TypeLibrary typeLibrary, ListBox typesListBox,string assetType)
        {
            ViewModel = viewModel;
            TypeLibrary = typeLibrary;
            TypesListBox = typesListBox;
            AssetType = assetType;
            // Running the command calls the virtual Action_Executed, which does nothing here, so
            // subclasses override it to build their own dialog.
            Executed += Action_Executed;
        }

        public virtual void Action_Executed(object sender, EventArgs e)
        {

        }
    }
}

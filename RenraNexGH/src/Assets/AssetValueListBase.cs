/*
 * A Grasshopper drop-down value list over RenraNex assets of type T. Two context-menu toggles
 * choose whether project assets and library assets are included. Each menu click records an undo
 * step, updates the flags, calls Refresh and re-solves the document. Both flags are saved with the
 * document and restored before the base list state.
 */
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel;
using GH_IO.Serialization;
using STUDIO.Core.Data;
using System;
using STUDIO.Core.Utility;
using RenraNex.Projects;
using System.Windows.Forms;
namespace RenraNexGH.Assets
{
    /// <summary>
    /// Base class for value lists that list RenraNex assets of a given type.
    /// </summary>
    public abstract partial class AssetValueListBase<T> : GH_ValueList
        where T : IRenraNexAsset
    {
        /// <summary>
        /// Off by default, and only changed by the "Include Library Types" menu item or by Read.
        /// </summary>
        private bool _includeLibrary = false;
        private bool _includeProject = true;

        public AssetValueListBase()
        {
            this.ListMode = GH_ValueListMode.DropDown;

            // Runs here so the list is built from the default flags as soon as the object exists.
            Refresh();
        }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);

            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, "Include Project Types", MenuHandler, true, this._includeProject);
            GH_DocumentObject.Menu_AppendItem(menu, "Include Library Types", MenuHandler, true, this._includeLibrary);

            GH_DocumentObject.Menu_AppendItem(menu, "Refresh", MenuHandler);
        }

        protected void MenuHandler(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem menuItem))
                return;

            // Recorded before any flag changes, so undo restores the earlier setting.
            base.RecordUndoEvent(menuItem.Text);

            if (menuItem.Text == "Include Project Types")
            {
                _includeProject = !_includeProject;
            }
            else if (menuItem.Text == "Include Library Types")
            {
                _includeLibrary = !_includeLibrary;
            }

            // The "Refresh" item matches neither branch above. It only reaches this point, which
            // rebuilds the list with the flags unchanged.
            Refresh();

            ExpireSolution(true);
        }

        public override bool Write(GH_IWriter writer)
        {
            writer.SetBoolean("IncludeProject", this._includeProject);
            writer.SetBoolean("IncludeLibrary", this._includeLibrary);

            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            try
            {
                this._includeProject = reader.GetBoolean("IncludeProject");
                this._includeLibrary = reader.GetBoolean("IncludeLibrary");
            }
            catch
            {
                // Reached when either key is missing or unreadable. Both flags are then reset to
                // project off and library on, even if the first read succeeded.
                this._includeProject = false;
                this._includeLibrary = true;
            }

            return base.Read(reader);
        }
    }
}

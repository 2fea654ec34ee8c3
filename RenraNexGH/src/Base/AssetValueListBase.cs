/*
 * An abstract Grasshopper drop-down value list that fills itself with objects of type T, taken
 * from the active project's table and/or the type library. Two flags choose the sources; they are
 * toggled from the context menu and saved with the document. Every toggle or Refresh click
 * rebuilds the list and re-solves. Each entry shows the object's Name and carries its Id as the
 * value.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using GH_IO.Serialization;
using RenraNex.Projects;
using System;
using System.Collections.Generic;

namespace RenraNexGH.Base
{
    public abstract class AssetValueListBase<T> : GH_ValueList where T : IRenraNexObject
    {
        /// <summary>
        /// Defaults: project items on, library items off.
        /// </summary>
        bool _includeLibrary;
        bool _includeProject = true;

        public AssetValueListBase() : base()
        {
            this.ListMode = GH_ValueListMode.DropDown;
            Refresh();
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Include Project Types", MenuHandler, true, _includeProject);
            Menu_AppendItem(menu, "Include Library Types", MenuHandler, true, _includeLibrary);
            Menu_AppendItem(menu, "Refresh", MenuHandler);
        }

        protected void MenuHandler(object sender, System.EventArgs e)
        {
            System.Windows.Forms.ToolStripMenuItem m = sender as System.Windows.Forms.ToolStripMenuItem;
            if (m == null) return;

            // The undo record is taken before the flag flips, so undo restores the previous
            // setting.
            RecordUndoEvent(m.Text);
            // The handler matches menu labels, so these strings must match the ones in
            // AppendAdditionalMenuItems. "Refresh" matches neither branch and only rebuilds.
            if (m.Text == "Include Project Types")
                _includeProject = !_includeProject;
            else if (m.Text == "Include Library Types")
                _includeLibrary = !_includeLibrary;
            Refresh();
            this.ExpireSolution(true);
        }


        protected void Refresh()
        {
            var items = new List<T>();
            if(_includeProject)
            {
                var types = RenraNexProject.ActiveProject.GetTable<T>();
                // A missing table is skipped.
                if((object)types != null)
                    items.AddRange(types);
            }
            
            if (_includeLibrary)
            {
                var types = TypeLibrary.Instance.GetTable<T>();
                if((object)types != null)
                    items.AddRange(types);
            }

            // Project entries come before library entries. Duplicates are not removed.
            base.ListItems.Clear();
            // The value is the Id in double quotes, e.g. Id abc gives "abc" as a quoted string
            // expression.
            foreach (var item in items)
                base.ListItems.Add(new GH_ValueListItem(item.Name, string.Format("\"{0}\"", item.Id.ToString())));
        }

        public override bool Write(GH_IWriter writer)
        {
            writer.SetBoolean("IncludeProject", _includeProject);
            writer.SetBoolean("IncludeLibrary", _includeLibrary);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            try
            {
                _includeProject = reader.GetBoolean("IncludeProject");
                _includeLibrary = reader.GetBoolean("IncludeLibrary");
            }
            catch
            {
                // Files without these keys fall back to library-only, unlike the constructor
                // defaults.
                _includeProject = false;
                _includeLibrary = true;
            }
            
            return base.Read(reader);
        }
    }
}

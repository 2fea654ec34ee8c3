/*
 * Publishes the shared type library as Grasshopper data and supplies a base for drop-down value
 * lists of assets. The component has no inputs. On each solve it reads TypeLibrary.Instance and
 * wraps every machine, member type, connection type and recipe in its goo type on the matching
 * output list. The value-list base keeps two source flags. The context menu toggles them, and each
 * toggle records an undo step, calls Refresh and expires the solution. Write and Read store the
 * flags with the document.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using RenraNex.GH.Core.Components.Extensions;
using STUDIO.GH.Components.Keyed;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using System;
using System.Linq;
using System.Windows.Forms;

namespace RenraNex.GH.Assets
{
    public class AssetLibrary_Component : KeyedComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("853b9f3b-6cdf-4dab-89d8-4cfe1f2371a0");

        public AssetLibrary_Component() : base("Asset Library", "SFLib", "Retrieve assets from RenraNex Asset Library", "RenraNex", "00_Params")
        {
        }

        protected override sealed void RegisterInputSpecs(ParamRegistry registry)
        {
        }

        protected override sealed void RegisterOutputSpecs(ParamRegistry registry)
        {
            registry.Add<Machine_Param>("Machines", "M", "Machines")
                .AsList().Removable();
            registry.AddMemberType("MemberTypes", "MT", "MemberTypes")
                .AsList().Removable();
            registry.AddConnectionType("ConnectionTypes", "CT", "ConnectionTypes")
                .AsList().Removable();
            registry.Add<Recipe_Param>("Recipes", "R", "Recipes")
                .AsList().Removable();
        }


        protected override void SolveInstance(ParamAccess access)
        {
            // The library is read at solve time, so the outputs show its contents as of the last
            // solution, not as of when the component was placed.
            var lib = TypeLibrary.Instance;
            access.SetOutputList("Machines", lib.Machines.Select(a => new GH_Machine(a)));
            access.SetOutputList("MemberTypes", lib.MemberTypes.Select(a => new GH_MemberType(a)));
            access.SetOutputList("ConnectionTypes", lib.ConnectionTypes.Select(a => new GH_ConnectionType(a)));
            access.SetOutputList("Recipes", lib.Recipes.Select(a => new GH_Recipe(a)));
        }
    }

    public abstract partial class AssetValueListBase<T> : GH_ValueList where T : IRenraNexAsset
    {
        /// <summary>
        /// New lists start as project-only: project on, library off.
        /// </summary>
        private bool _includeLibrary = false;
        private bool _includeProject = true;

        public AssetValueListBase() : base()
        {
            ListMode = GH_ValueListMode.DropDown;
            // Refresh runs in the constructor, before Read, so the first fill uses these default
            // flags.
            Refresh();
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            GH_DocumentObject.Menu_AppendSeparator(menu);
            // The true argument enables the item, and the last argument draws its check mark from
            // the current flag.
            GH_DocumentObject.Menu_AppendItem(menu, "Include Project Types", MenuHandler, true, _includeProject);
            GH_DocumentObject.Menu_AppendItem(menu, "Include Library Types", MenuHandler, true, _includeLibrary);
            GH_DocumentObject.Menu_AppendItem(menu, "Refresh", MenuHandler);
        }

        protected void MenuHandler(object sender, EventArgs e)
        {
            // The Refresh item shares this handler; its text matches neither toggle, so it only
            // records undo, refreshes and re-solves.
            if (!(sender is ToolStripMenuItem tsmi)) { return; }
            // The undo event is recorded before the flag flips, so undoing restores the earlier
            // state.
            RecordUndoEvent(tsmi.Text);
            if (tsmi.Text == "Include Project Types") { _includeProject = !_includeProject; }
            else if (tsmi.Text == "Include Library Types") { _includeLibrary = !_includeLibrary; }
            Refresh();
            ExpireSolution(true);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean("IncludeProject", _includeProject);
            writer.SetBoolean("IncludeLibrary", _includeLibrary);
            // The flags are written before the base list data, and the base result is returned as
            // the overall success.
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                _includeProject = reader.GetBoolean("IncludeProject");
                _includeLibrary = reader.GetBoolean("IncludeLibrary");
            }
            catch
            {
                // If reading either key fails, the list falls back to library-only. This is the
                // reverse of the constructor defaults.
                _includeProject = false;
                _includeLibrary = true;
            }
            // The base data is read even when the flag keys were missing.
            return base.Read(reader);
        }
    }

}

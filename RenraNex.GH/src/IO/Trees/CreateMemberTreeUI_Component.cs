/*
 * Turns the connected assemblies into a member tree by running a recipe of tree operations that
 * the user edits in a modal Eto window. The recipe is held in _ops and is replaced from the
 * editor's Applied, Accepted and Canceled events, and each change expires the solution so the tree
 * is rebuilt. Read and Write store the recipe as JSON in a MemberTreeRecipe chunk of the
 * Grasshopper document, so it survives saving and reopening. While the recipe is empty, no tree is
 * output.
 */
using Grasshopper.Kernel;
using Rhino;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.GH.Components;
using STUDIO.GH.Components.Attributes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.IO.Export.Trees;
using RenraNex.Members;
using RenraNex.UI.Recipes.Core.Kits.MemberTrees;
using RenraNex.UI.Recipes.Eto.Kits;
using RenraNex.UI.Recipes.Eto.Window;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;

namespace RenraNex.GH.IO.Trees
{
    public class CreateMemberTreeUI_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Replaced with a new list on each change; SolveInstance, the footer button state and
        /// Write all read it.
        /// </summary>
        private List<ITreeOp<Member>> _ops = new List<ITreeOp<Member>>();

        public CreateMemberTreeUI_Component() : base("Create Member Tree UI", "MemTree", "Create a tree of members", "RenraNex", subcategory: "06_IO") { }

        public override GH_Exposure Exposure => GH_Exposure.septenary;

        public override void CreateAttributes()
        {
            base.CreateAttributes();
            // The footer button opens the same editor as the context menu item, and its callback
            // is given whether the recipe holds any ops.
            m_attributes = new FooterButtonAttributes(this, EditRecipe, () => _ops.Count > 0, "Recipe", "Recipe");
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var asmbls = new List<GH_Assembly>();

            // Without assembly data, and below, without any ops, the output is left unset.
            if (!DA.GetDataList(0, asmbls)) { return; }

            if (_ops.Count == 0)
            {
                return;
            }

            // A single assembly goes through the assembly-aware factory, while several are
            // flattened into one member list under a root named Root. Zero assemblies give null
            // and no output.
            var tree = asmbls.Count switch
            {
                0 => null,
                1 => MemberTreeFactory.FromAssembly(asmbls.First().Value, _ops),
                _ => TreeFactory.Build(
                        asmbls.SelectMany(s => s.Value.GetMembers()),
                        _ops,
                        getName: m => m.Name,
                        name: "Root",
                        type: "Root",
                        assembly: "Root")
            };

            if (tree == null) { return; }
            DA.SetData(0, new GH_MemberTree(tree));
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            var edit = new ToolStripMenuItem("Edit Member Tree Recipe…");
            edit.Click += (_, __) => EditRecipe();
            menu.Items.Add(edit);
        }

        private void EditRecipe()
        {
            // This copy is taken before the editor opens, so Cancel can restore the recipe even
            // after Applied has already replaced _ops.
            List<ITreeOp<Member>> previousOps = _ops.ToList();

            var coreKit = new MemberTreeCoreKit();
            var ui = new MemberTreeEtoKit();

            var win = EtoRecipeEditorBuilder.Build(coreKit, ui);

            win.LoadRecipe(_ops);

            // Applied and Accepted both swap in a copy of the editor's ops and recompute at once.
            win.Applied += newOps =>
            {
                _ops = newOps.ToList();
                ExpireSolution(true);
            };

            win.Accepted += newOps =>
            {
                _ops = newOps.ToList();
                ExpireSolution(true);
            };

            // Cancel restores the snapshot and recomputes, undoing any tree built from an applied
            // recipe.
            win.Canceled += () =>
            {
                _ops = previousOps;
                ExpireSolution(true);
            };

            // The modal window is shown through the Rhino main window's Invoke, so it opens on
            // that window's UI thread.
            RhinoApp.MainApplicationWindow.Invoke((Action)(() => win.ShowModal()));
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            if (!base.Read(reader))
            {
                return false;
            }

            // A missing chunk leaves json null and deserialization throws; the catch resets to an
            // empty recipe and still reports success when the chunk is absent, so documents saved
            // without a recipe still load. A recipe that is present but unreadable is reported.
            try
            {
                string json = reader.FindChunk("MemberTreeRecipe", 1)?.GetString("Json");
                // A stored JSON null deserializes to null, which also becomes an empty recipe.
                _ops = JsonSerializer.Deserialize<List<ITreeOp<Member>>>(json!)
                         ?? new List<ITreeOp<Member>>();
                return true;
            }
            catch (Exception ex)
            {
                _ops = new List<ITreeOp<Member>>();
                if (reader.FindChunk("MemberTreeRecipe", 1) == null)
                {
                    return true;
                }
                reader.AddMessage("Member tree recipe could not be read: " + ex.Message, GH_IO.Serialization.GH_Message_Type.error);
                return false;
            }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            if (!base.Write(writer))
            {
                return false;
            }

            // The chunk name, its version and the Json key must match what Read looks up.
            var ch = writer.CreateChunk("MemberTreeRecipe", 1);
            string json = JsonSerializer.Serialize(_ops);
            ch.SetString("Json", json ?? "[]");
            return true;
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("4ade2a19-fb9c-4176-97e9-172365a57834");
    }
}

/*
 * Turns assemblies into a member tree by applying the list of tree operations held in _ops. The
 * recipe is edited in a modal window opened from the footer button or the context menu. Applying,
 * accepting or cancelling replaces _ops and expires the solution, so SolveInstance reruns with the
 * new ops. Write stores _ops as JSON in the Grasshopper file and Read restores it, so a saved
 * definition keeps its recipe.
 */
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System.Collections.Generic;
using System;
using STUDIO.Core.DataStructures.Trees;
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees.Ops;
using System.Linq;
using RenraNex.IO.Export.Trees;
using Eto.Forms;
using RenraNex.UI.Recipes.Core.Kits.MemberTrees;
using RenraNex.UI.Recipes.Eto.Kits;
using RenraNex.UI.Recipes.Eto.Window;
using Rhino;
using System.Text.Json;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using GH_IO.Serialization;
using RenraNex.Assemblies;
using STUDIO.GH.Components.Attributes;
using STUDIO.GH.Components;

namespace RenraNexGH.IO.Trees
{
    public class CreateMemberTreeUI_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Shared by the solve, the editor callbacks and serialization; every update assigns a new
        /// list object rather than changing the current one in place.
        /// </summary>
        private List<ITreeOp<Member>> _ops = new List<ITreeOp<Member>>();
        public override void CreateAttributes()
        {
            base.CreateAttributes();
            // Replaces the attributes set by the base call with a footer button whose click opens
            // the recipe editor; the right-click action returns whether any ops are set.
            m_attributes = new FooterButtonAttributes(
                owner: this,
                clickAction: EditRecipe,
                rightClickAction: () => _ops.Count > 0,
                label: "Recipe",
                buttonLabel: "Recipe"
            );
        }

        public CreateMemberTreeUI_Component() : base(
            name: "Create Member Tree UI",
            nickname: "MemTree",
            description: "Create a tree of members",
            category: "RenraNex",
            subCategory: "06_IO")
        {
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.septenary;

        public override Guid ComponentGuid => new Guid("4ade2a19-fb9c-4176-97e9-172365a57834");

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);

        }


        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Tree", "T", "Tree of members", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var goo_assemblies = new List<GH_Assembly>();
            if (!DA.GetDataList(0, goo_assemblies)) return;

            // With no ops nothing is output, even when assemblies are connected.
            if (_ops.Count == 0) return;

            var ops = _ops;

            // A single assembly goes through MemberTreeFactory.FromAssembly. Two or more have
            // their members pooled into one tree under a root named "Root", with each member named
            // by its Name. An empty list yields null and no output is set.
            Tree<Member> tree = goo_assemblies.Count switch
            {
                0 => null,
                1 => MemberTreeFactory.FromAssembly(goo_assemblies.First().Value, ops),
                _ => TreeFactory.Build<Member, string>(
                        objs: goo_assemblies
                            .SelectMany(s => s.Value.GetMembers()),
                        ops: ops,
                        naming: m => m.Name,
                        root_name: "Root"
                        )
            };

            if (tree == null) return;

            DA.SetData(0, new GH_MemberTree(tree));
        }


        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // 1) Let Grasshopper/STUDIO add their parameter options:
            base.AppendAdditionalMenuItems(menu);

            var edit = new ToolStripMenuItem("Edit Member Tree Recipe…");
            edit.Click += (_, __) => EditRecipe();

            menu.Items.Add(edit);
        }



        private void EditRecipe()
        {
            // Snapshot previous ops (for Cancel/Revert)
            var previousOps = new List<ITreeOp<Member>>(_ops.Count);
            previousOps.AddRange(_ops);

            // Build core setup
            var coreKit = new MemberTreeCoreKit();

            // Choose the Eto UI kit
            var uiKit = new MemberTreeEtoKit();

            // Build and load
            var win = EtoRecipeEditorBuilder.Build(coreKit, uiKit);
            win.LoadRecipe(_ops);

            // Hook into GH lifecycle
            win.Applied += ops =>
            {
                _ops = new List<ITreeOp<Member>>(ops.Count);
                _ops.AddRange(ops);
                ExpireSolution(true);
            };
            win.Accepted += ops =>
            {
                _ops = new List<ITreeOp<Member>>(ops.Count);
                _ops.AddRange(ops);
                ExpireSolution(true);
            };
            // Cancel restores the snapshot and also re-solves, so the output reverts to the
            // earlier recipe after any applied changes.
            win.Canceled += () =>
            {
                _ops = previousOps;
                ExpireSolution(true);
            };

            // Show modal
            RhinoApp.MainApplicationWindow.Invoke(new Action(() =>
            {
                win.ShowModal();
            }));
        }


        public override bool Read(GH_IReader reader)
        {
            if (!base.Read(reader))
                return false;

            // Files without a recipe chunk load with an empty recipe, and the component still
            // reads as a success. A recipe that is present but unreadable is reported.
            try
            {
                // When the file has no recipe chunk, FindChunk returns null and the GetString call
                // throws. The catch below therefore looks the chunk up again to tell a missing
                // recipe from one that fails to parse.
                var chunk = reader.FindChunk("MemberTreeRecipe", 1);
                var json = chunk.GetString("Json");

                // A JSON null gives an empty list instead of a null field.
                _ops = JsonSerializer.Deserialize<List<ITreeOp<Member>>>(json) ?? new List<ITreeOp<Member>>();

                return true;
            }
            catch (Exception ex)
            {
                _ops = new List<ITreeOp<Member>>();
                if (reader.FindChunk("MemberTreeRecipe", 1) == null)
                    return true;
                reader.AddMessage("Member tree recipe could not be read: " + ex.Message, GH_Message_Type.error);
                return false;
            }
        }

        public override bool Write(GH_IWriter writer)
        {
            if (!base.Write(writer))
                return false;

            // The chunk name, version 1 and the "Json" item must match what Read looks for.
            var chunk = writer.CreateChunk("MemberTreeRecipe", 1);
            var json = JsonSerializer.Serialize(_ops);

            chunk.SetString("Json", json ?? "[]");

            return true;
        }
    }
}

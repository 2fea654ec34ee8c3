/*
 * Specializes the generic change component for Structure objects and adds a regenerate option, so
 * the structure is regenerated after a change only while ShouldRegenerate is true. The flag is
 * toggled from the context menu and recorded for undo. It is also written to and read from the
 * document file under the "StructureComponentBase" chunk.
 */
using Grasshopper.Kernel;
using System;
using System.Windows.Forms;
using RenraNex.Assemblies;
using RenraNex.Structures;
using STUDIO.GH.Components.Changes;
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Core.Components.Changes
{
    public abstract class StructureChangeComponent : ChangeComponent<Structure, GH_Structure, Structure_Param>
    {
        protected override string ObjectName => "Structure";
        /// <summary>
        /// Defaults to true, and files without the saved chunk also load as true.
        /// </summary>
        protected bool ShouldRegenerate = true;

        public StructureChangeComponent(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        /// <summary>
        /// Duplication uses Structure's override of Assembly&lt;Structure&gt;.Duplicate.
        /// </summary>
        protected override Structure DuplicateObject(Structure original) => original.Duplicate();

        protected override void AfterApplyChange(Structure obj)
        {
            if (ShouldRegenerate) obj.Regenerate();
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);

            Menu_AppendItem(menu, "Regenerate Structure", ToggleRegenerate, true, ShouldRegenerate);
        }

        protected void ToggleRegenerate(object sender, EventArgs e)
        {
            // The undo record is taken before the flip, so undoing restores the earlier value.
            // Expiring the solution then recomputes with the new setting.
            RecordUndoEvent("ToggleRegenerate");
            ShouldRegenerate = !ShouldRegenerate;
            this.ExpireSolution(true);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            if (!base.Read(reader))
                return false;

            try
            {
                var chunk = reader.FindChunk("StructureComponentBase");
                ShouldRegenerate = chunk.GetBoolean("Regenerate Structure");
                return true;
            }
            catch
            {
                // A missing chunk or value lands here, so files lacking it still load, with
                // regeneration switched on.
                ShouldRegenerate = true;
                return true;
            }
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            if (!base.Write(writer))
                return false;

            var chunk = writer.CreateChunk("StructureComponentBase");
            chunk.SetBoolean("Regenerate Structure", ShouldRegenerate);
            return true;
        }
    }
}

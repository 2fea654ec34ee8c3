/*
 * Grasshopper component base that takes an optional Structure, asks the subclass for a change
 * through GetChange, applies it to the result of DuplicateStructure, optionally regenerates it,
 * and outputs that structure along with the change. The fixed Structure input and the Structure
 * and Change outputs come first. Subclasses append their own parameters after them, and InOffset
 * and OutOffset record where those parameters start. A context-menu toggle sets ShouldRegenerate,
 * and Write and Read persist it in a named chunk.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using RenraNex.Commands;
using RenraNex.GH.Core.Params;
using RenraNex.Structures;
using STUDIO.GH.Components;
using System;
using static Grasshopper.Kernel.GH_DocumentObject;

namespace RenraNex.GH.Core.Components.Structures
{
    public abstract class StructureChangeComponentBase : STUDIOLicensedComponent
    {
        /// <summary>
        /// With the single fixed input at index 0 this is 1, and with two fixed outputs OutOffset
        /// is 2. Subclasses should index their own parameters from these values.
        /// </summary>
        protected int InOffset { get; private set; }
        protected int OutOffset { get; private set; }

        /// <summary>
        /// Flipped by ToggleRegenerate and restored by Read; it is true until changed.
        /// </summary>
        protected bool ShouldRegenerate = true;

        public StructureChangeComponentBase(string name, string nickname, string description, string category, string subcategory) 
            : base(name, nickname, description, category, subcategory) { }

        protected abstract IChange<Structure> GetChange(IGH_DataAccess DA);

        protected virtual void RegisterChangeInputParams(GH_InputParamManager pManager) { }
        protected virtual void RegisterChangeOutputParams(GH_OutputParamManager pManager) { }

        protected virtual void SetChangeOutputs(IGH_DataAccess DA, IChange<Structure> change, Structure newStructure) { }

        protected sealed override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // Optional, so the component can still output the change when no structure is
            // connected.
            pManager[0].Optional = true;

            InOffset = pManager.ParamCount;
            RegisterChangeInputParams(pManager);
        }

        protected sealed override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddParameter(new Change_Param<Structure>(), "Change", "C", "Change", GH_ParamAccess.item);

            OutOffset = pManager.ParamCount;
            RegisterChangeOutputParams(pManager);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure structureGoo = new GH_Structure();
            DA.GetData(0, ref structureGoo);

            // A null from GetChange becomes a NoChange, so both Apply and the Change output always
            // receive an object.
            IChange<Structure> change = GetChange(DA) ?? new RenraNex.Commands.NoChange();

            // The null-conditional calls leave oldStructure null when the goo or its Value is
            // null. In that case the Structure output stays unset.
            Structure oldStructure = structureGoo?.Value?.DuplicateStructure();
            if (oldStructure != null)
            {
                change.Apply(oldStructure);

                if (ShouldRegenerate)
                {
                    oldStructure.Regenerate();
                }

                DA.SetData(0, new GH_Structure(oldStructure));
            }
            

            DA.SetData(1, new GH_Change<Structure>(change));

            // newStructure is null here when no structure was given. Overrides must handle that
            // case.
            SetChangeOutputs(DA, change, oldStructure);
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendItem(menu, "Regenerate Structure", ToggleRegenerate, true, ShouldRegenerate);
        }

        protected void ToggleRegenerate(Object sender, EventArgs e)
        {
            // The undo event is recorded before the flag flips, so undo restores the previous
            // setting. ExpireSolution(true) then recomputes with the new value.
            RecordUndoEvent("ToggleRegenerate");
            ShouldRegenerate = !ShouldRegenerate;
            ExpireSolution(true);
        }

        public override bool Read(GH_IReader reader)
        {
            bool result = base.Read(reader);
            if (result == false)
            {
                return false;
            }
            else
            {
                try
                {
                    // If the chunk or key is missing, the catch sets regeneration back to true and
                    // still reports success.
                    var childChunk = reader.FindChunk("StructureComponentBase", 1);
                    ShouldRegenerate = childChunk.GetBoolean("Regenerate Structure");
                    return true;
                }
                catch
                {
                    ShouldRegenerate = true;
                    return true;
                }
            }
        }

        public override bool Write(GH_IWriter writer)
        {
            bool result = base.Write(writer);
            if (result == false)
            {
                return false;
            }

            // The chunk name and key must match the ones Read looks for, or the setting will not
            // load back.
            var childChunk = writer.CreateChunk("StructureComponentBase", 1);
            childChunk.SetBoolean("Regenerate Structure", ShouldRegenerate);

            return true;
        }
    }
}

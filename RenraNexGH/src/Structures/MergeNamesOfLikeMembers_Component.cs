/*
 * Copies an input structure, has StructurePostProcessor merge the names of like members in the
 * copy, and outputs the copy. An optional integer sets how many name characters are considered.
 * The integer also sets the flag passed along with it.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Structures
{
    public class MergeNamesOfLikeMembers_Component : STUDIOLicensedComponent
    {
        public MergeNamesOfLikeMembers_Component() 
        : base("Merge Names Of Like Members", "MergeNames", "Use the same name for members that are otherwise identical", "RenraNex", "05_Structures") { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Number of Name Characters to Consider", "N", "Number of characters of member names to consider", GH_ParamAccess.item, 0);
            pManager.Param(1).Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure with names of like members merged", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure WrappedStructure = null;
            int MergeCharacterCount = 0;
            // The structure input is required, so with nothing connected the component returns
            // before any copy is made.
            if (!DA.GetData(0, ref WrappedStructure))
            {
                return;
            }
            // The count input is optional and defaults to 0, so this read can fail without
            // stopping the solve.
            DA.GetData(1, ref MergeCharacterCount);
            // The input structure is duplicated before merging, so the merge does not alter the
            // upstream instance.
            Structure Structure = ((GH_Structure)WrappedStructure.Duplicate()).Value;
            // The boolean argument is true exactly when the count is zero or negative: 0 gives
            // (true, 0), and 3 gives (false, 3).
            StructurePostProcessor.MergeNamesOfLikeMembers(Structure, MergeCharacterCount <= 0, MergeCharacterCount);
            DA.SetData(0, new GH_Structure(Structure));
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("aff13b11-f772-4304-bd5e-390b576a627a");
    }
}

/*
 * Gives the same name to members that are otherwise identical for fabrication. SolveInstance
 * builds a MemberFabricationEqualityComparer from an optional count of name characters.
 * UnifyNamesOfLikeMembers.Execute then uses that comparer and a NumericalNameGenerator to rename
 * members in a duplicate of the input structure.
 */
using System;

using Grasshopper.Kernel;

using STUDIO.GH.Components;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;

namespace RenraNexGH.Structures.Modify
{
    public class TypifyNamesOfLikeMembers_Component : STUDIOLicensedComponent
    {
        public TypifyNamesOfLikeMembers_Component() : base("Typify Names Of Like Members", "TypNames", "Use the same name for members that are otherwise identical", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // The default is 0. Any value of 0 or less gives the same constructor flag below.
            pManager.AddIntegerParameter("Number of Name Characters to Consider", "N", "Number of characters of member names to consider", GH_ParamAccess.item, 0);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure Structure = new GH_Structure();
            int numOfNameCharsToConsider = 0;

            if (!DA.GetData(0, ref Structure)) return;
            // The return value is not checked here, so an unread input leaves the count at 0.
            DA.GetData(1, ref numOfNameCharsToConsider);

            Structure _structure = Structure.Value.DuplicateStructure();

            // The constructor flag is true when the count is 0 or negative: N = 3 passes false and
            // N = 0 passes true. The count itself is also set, and assembly orientation is always
            // compared.
            var comparer = new RenraNex.Comparers.Members.MemberFabricationEqualityComparer(numOfNameCharsToConsider <= 0)
            {
                NumOfNameCharsToConsider = numOfNameCharsToConsider,
                ConsiderAssemblyOrientation = true
            };

            // A new NumericalNameGenerator is created on every solve, so naming starts from the
            // generator's initial state each time.
            UnifyNamesOfLikeMembers.Execute(_structure, comparer, new STUDIO.Core.Utility.NameGenerators.NumericalNameGenerator());

            DA.SetData(0, new GH_Structure(_structure));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("aff13b11-f772-4304-bd5e-390b576a627a");
    }
}

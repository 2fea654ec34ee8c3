/*
 * Gives members that a fabrication comparer finds equal the same name, using a numerical name
 * generator, and outputs the renamed structure. The comparer takes an optional count of name
 * characters and also considers assembly orientation. The renaming is applied to a duplicate of
 * the input, and unlike the sibling components no Regenerate call follows.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.Assemblies;
using RenraNex.Changes.Structures;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Comparers.Members;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using System;
using System.Drawing;
using STUDIO.Core.Utility.NameGenerators;

namespace RenraNex.GH.Obsolete
{
    public class TypifyNamesOfLikeMembers_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public TypifyNamesOfLikeMembers_Component_OBSOLETE() : base("Typify Names Of Like Members", "TypNames", "Use the same name for members that are otherwise identical", "RenraNex", "05_Structures")
        {

        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // The default of 0 also applies when the input is unwired, because the variable starts
            // at 0.
            pManager.AddIntegerParameter("Number of Name Characters to Consider", "N", "Number of characters of member names to consider", GH_ParamAccess.item, 0);

            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure" , GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure structure = new GH_Structure();
            int numNameChars = 0;

            // Only the structure is required; without it the solve ends with no output.
            if (!DA.GetData(0, ref structure)) { return; }

            DA.GetData(1, ref numNameChars);

            // The renaming is applied to the result of Duplicate, not to the incoming value.
            Structure structureCopy = structure.Value.Duplicate();
            
            // The constructor flag is true only for a count of 0 or less, so the default 0 passes
            // true and a count of 3 passes false. The same count is also set as
            // NumOfNameCharsToConsider.
            new TypifyMemberNames(new MemberFabricationEqualityComparer(numNameChars <= 0)
            {
                NumOfNameCharsToConsider = numNameChars,
                ConsiderAssemblyOrientation = true,
            },
            new NumericalNameGenerator()).Apply(structureCopy);

            DA.SetData(0, new GH_Structure(structureCopy));
        }

        protected override Bitmap Icon { get { return RenraNexGHResources.RenraNex_Red; } }
        /// <summary>
        /// The GUID ties saved Grasshopper definitions to this component and must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("aff13b11-f772-4304-bd5e-390b576a627a"); } }
    }
}

/*
 * Hidden Grasshopper component that takes a structure, runs a MemberBestPracticizer over a
 * duplicate of it and outputs the result. SolveInstance reads the required structure, an
 * assembly-prefix flag that defaults to false and a vertical cutoff that defaults to 0.5. The flag
 * goes to the practicizer's constructor and the cutoff to its VerticalCutoff property, and then
 * Apply is called on the duplicate.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Assemblies.Helpers;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using System.Drawing;

namespace RenraNex.GH.Obsolete
{
    public class ApplyStandardNaming_Component_OBSOLETE : STUDIOLicensedComponent
    {

        public ApplyStandardNaming_Component_OBSOLETE()
          : base("Apply Standard Naming", "StandardNames",
              "Orient and name members according to standard practice",
              "RenraNex", "05_Structures")
        { }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Assembly Prefix", "P", "Add assembly name as prefix", GH_ParamAccess.item, false);
            // The registered default of 0.5 is what GetData returns when nothing is connected; the
            // local 0.5 in SolveInstance only remains if the read fails.
            pManager.AddNumberParameter("Vertical Cutoff", "V", "Minimum dot product with vertical axis to be considered a vertical member", GH_ParamAccess.item, 0.5);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();
            bool addAssemblyPrefix = false;
            double verticalCutoff = 0.5;

            // Without a structure there is nothing to process, so the output is left unset; the
            // other two inputs have registered defaults and their return values are not checked.
            if (!DA.GetData(0, ref ghStructure))
            {
                return;
            }
            DA.GetData(1, ref addAssemblyPrefix);
            DA.GetData(2, ref verticalCutoff);

            // Apply works on the result of Duplicate rather than on ghStructure.Value itself, so
            // the incoming wrapper's object is not handed to the practicizer.
            Structure structure = ghStructure.Value.Duplicate();
            MemberBestPracticizer practicizer = new MemberBestPracticizer(addAssemblyPrefix) { VerticalCutoff = verticalCutoff };
            practicizer.Apply(structure);
            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper stores this id in saved definitions to find the component again, so changing
        /// it would stop existing files from resolving it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("E0B381B8-3B69-45AA-9222-494AEF9A27A1");
    }
}

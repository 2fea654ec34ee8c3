/*
 * Grasshopper component that orients and names the members of a structure copy by standard
 * practice. It reads an optional assembly-name prefix flag and a vertical cutoff, copies the
 * structure, and hands all three to MemberNameBestPracticizer.Apply. The result is the renamed
 * copy.
 */
using System;
using System.Drawing;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using RenraNex.Assemblies;
using RenraNex.Assemblies.Helpers;
using RenraNex.GH.Core.Params;
using RenraNex.Structures;

namespace RenraNexGH.Structures.Modify
{
    public class ApplyStandardNaming_Component : STUDIOLicensedComponent
    {
        public ApplyStandardNaming_Component() : base(
            "Apply Standard Naming",
            "StandardNames",
            "Orient and name members according to standard practice",
            "RenraNex",
            "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Assembly Prefix", "P", "Add assembly name as prefix", GH_ParamAccess.item, false);
            // For a unit member direction, the default of 0.5 is the cosine of 60 degrees, which
            // relates the cutoff to an angle from vertical.
            pManager.AddNumberParameter("Vertical Cutoff", "V", "Minimum dot product with vertical axis to be considered a vertical member", GH_ParamAccess.item, 0.5);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Variable Declarations
            var structureGoo = new GH_Structure();
            bool addPrefix = false;
            double verticalCutoff = 0.5;

            // Retrieve Inputs
            if (!DA.GetData(0, ref structureGoo)) return;
            // The results of these reads are ignored. The initial values match the registered
            // defaults, so false and 0.5 apply when nothing else is supplied.
            DA.GetData(1, ref addPrefix);
            DA.GetData(2, ref verticalCutoff);

            // Process Data
            var structure = (Structure)((Assembly)structureGoo.Value).Duplicate();
            // Apply changes the copy in place; the copy, not a returned value, is what gets
            // output.
            MemberNameBestPracticizer.Apply(structure, addPrefix, verticalCutoff);

            // Return Outputs
            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("E0B381B8-3B69-45AA-9222-494AEF9A27A1");
    }
}

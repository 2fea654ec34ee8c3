/*
 * Bakes an input assembly into the active Rhino document as geometry when the Bake input is true,
 * and has no outputs. A missing assembly ends the solve early. Baking happens inside the solve, so
 * every recompute while Bake stays true bakes the assembly again.
 */
using Grasshopper.Kernel;
using Rhino;
using STUDIO.GH.Components;
using STUDIO.GH.Utility;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Assemblies
{
    public class BakeAssemblyGeometry_Component : STUDIOLicensedComponent
    {
        public BakeAssemblyGeometry_Component() : base("Bake Assembly Geometry", "BakeAssembly", "Bake an assembly to Rhino as geometry", "RenraNex", "03_Assemblies")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Assembly_Param(), "Assembly", "A", "Assembly", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Bake", "B", "Set to true to bake", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Assembly ghAssembly = null;

            //access the input parameters
            if (!DA.GetData(0, ref ghAssembly))
                return;

            bool bake = false;
            // The return value is ignored; bake keeps false if no value arrives, matching the
            // registered default of false.
            DA.GetData(1, ref bake);

            var assembly = ghAssembly.Value;

            Guid groupId = default;

            if (bake)
            {
                // Targets RhinoDoc.ActiveDoc, so geometry goes to whichever document is active at
                // solve time. The null third argument and the group id are passed through to
                // BakeUtility as they are.
                BakeUtility.BakeAssembly(assembly, RhinoDoc.ActiveDoc, null, out groupId);
            }
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("8AB16D69-292F-40FC-ABA0-6C0FAF3FFD3C");
    }
}

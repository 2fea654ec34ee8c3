/*
 * Bakes an assembly into the active Rhino document as geometry whenever the Bake toggle is true.
 * The component has no outputs, so its only effect is the change to the document.
 */
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using RenraNex;
using RenraNex.Assemblies;
using RenraNex.Files.Tekla;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Files;
using RenraNex.Members;
using RenraNex.Utility;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Assemblies
{
    public class BakeAssemblyGeometry_Component : STUDIO.GH.Components.STUDIOLicensedComponent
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
            if (!DA.GetData(0, ref ghAssembly)) return;

            bool bake = false;
            // Bake defaults to false both at registration and here. A missing or unset toggle
            // therefore leaves the document untouched.
            DA.GetData(1, ref bake);

            IAssembly assembly = ghAssembly.Value;

            Guid bakeId = default;

            if (bake)
            {
                // The bake runs on every solve while the toggle stays true, for example each time
                // the upstream assembly changes. The returned id is written to a local only.
                RenraNex.GH.Core.Params.BakeUtility.BakeAssembly(assembly, RhinoDoc.ActiveDoc, null, out bakeId);
            }
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("8AB16D69-292F-40FC-ABA0-6C0FAF3FFD3C");
    }
}

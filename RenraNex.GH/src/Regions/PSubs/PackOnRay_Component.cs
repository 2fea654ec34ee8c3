/*
 * Builds a PackOnRay region strategy from a pack, a ray generator over PSub objects and a
 * justification value. SolveInstance reads the two required inputs and stops with no output if
 * either is missing. It then reads the optional justification and wraps the resulting strategy in
 * GH_RegionStrategy goo for the single output.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.PSubs;
using System;
using System.Drawing;

namespace RenraNex.GH.Regions.PSubs
{
    public class PackOnRay_Component : STUDIOLicensedComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.senary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("d483c427-2f04-41aa-8e94-24a85085bf7e");

        public PackOnRay_Component() : base("[PSub] Pack on Ray", "RayPack", "Create packs on rays generated from a psub", "RenraNex", "04_Regions") { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
            pManager.AddParameter(new RayGenerator_Param<PSub>(), "Ray Generato", "G", "Ray generator", GH_ParamAccess.item);
            // Justification is a fraction across the ray: 0 aligns left, 0.5 centres and 1 aligns
            // right. The default is 0.5.
            pManager.AddNumberParameter("Justification", "J", "Justification for the pack. 0 = Left, 0.5 = Center, 1 = Right", GH_ParamAccess.item, 0.5);
            // Index 2 is the justification input. It is optional so that the default applies when
            // it is left unwired.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Pack ghPack = new GH_Pack();
            GH_RayGenerator<PSub> ghGenerator = new GH_RayGenerator<PSub>();
            // Matches the registered default, so an unset justification still gives centred packs.
            double justification = 0.5;
            // Returning before SetData leaves the output empty when the pack or the generator is
            // missing.
            if (!DA.GetData(0, ref ghPack)) return;
            if (!DA.GetData(1, ref ghGenerator)) return;
            // The return value is ignored. If nothing is supplied, justification keeps its value
            // of 0.5.
            DA.GetData(2, ref justification);

            PackOnRay ps = new PackOnRay(ghPack.Value, ghGenerator.Value, justification);
            DA.SetData(0, new GH_RegionStrategy(ps));
        }
    }
}

/*
 * Grasshopper component that builds a PackOnRay face strategy from a required pack, a required
 * face ray generator and an optional justification, then hands it to the shared face-strategy base
 * for decoration.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Packs;


namespace RenraNexGH.Regions.Face
{
    public class
        PackOnRay_Component : FaceStrategyComponentBase
    {
        /// <summary>
        /// Three base inputs, so decorator inputs start at index 3.
        /// </summary>
        protected override int BaseInputCount => 3;
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("fc47d0bf-3b99-4453-9af5-27301668fb1f");

        public PackOnRay_Component() : base("[Face] Pack on Ray", "RayPack", "Create packs on rays generated from a face", "RenraNex", "04_Regions")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
            pManager.AddParameter(new RayGenerator_Param<Face2d>(), "Ray Generato", "G", "Ray generator",
                GH_ParamAccess.item);
            pManager.AddNumberParameter("Justification", "J", "Justification for the pack. 0 = Left, 0.5 = Center, 1 = Right", GH_ParamAccess.item, 0.5);
            // Only justification is optional; the pack and ray generator inputs must both supply
            // data.
            pManager[2].Optional = true;
        }

        protected override IFaceStrategy CreateBase(IGH_DataAccess DA)
        {
            var ghPack = new GH_Pack();
            var ghRayGenerator = new GH_RayGenerator<Face2d>();
            var justification = 0.5;
            

            // A missing pack or ray generator returns null, so no strategy is produced.
            if (!DA.GetData(0, ref ghPack)) return null;
            if (!DA.GetData(1, ref ghRayGenerator)) return null;
            // Justification defaults to 0.5, which the input description calls centre, and is
            // passed to PackOnRay unchanged.
            DA.GetData(2, ref justification);
            
            var pack = ghPack.Value;
            var rayGenerator = ghRayGenerator.Value;
            return new PackOnRay(pack, rayGenerator, justification);
        }

    }

}

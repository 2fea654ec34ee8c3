/*
 * Combines a pack, a single face ray generator and a justification value into a PackOnRay face
 * strategy. The strategy is then passed to FaceStrategyComponentBase for decoration.
 */
using Grasshopper.Kernel;
using System;
using System.Linq;
using STUDIO.GH.Params;
using STUDIO.Core.Geometry.Subdivision;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using RenraNex.GH.Base;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Face;
using RenraNex.Regions.Strategies.Face.Decorators;
using RenraNex.Regions.Strategies.Packs;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Regions.Utility;

namespace RenraNex.GH.Regions.Face
{
    public class PackOnRay_Component : FaceStrategyComponentBase
    {
        /// <summary>
        /// There are three base inputs, so the decorator inputs start at index 3.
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
            pManager.AddParameter(new RayGenerator_Param<Face2d>(), "Ray Generato", "G", "Ray generator", GH_ParamAccess.item);
            pManager.AddNumberParameter("Justification", "J", "Justification for the pack. 0 = Left, 0.5 = Center, 1 = Right", GH_ParamAccess.item,0.5);
            // Only justification is optional; the pack and the ray generator must both be
            // supplied.
            pManager[2].Optional = true;
        }

        protected override IFaceStrategy CreateBase(IGH_DataAccess DA)
        {
            GH_Pack packGoo = new GH_Pack();

            GH_RayGenerator<Face2d> rayGeneratorGoo = new GH_RayGenerator<Face2d>();

            var justification = 0.5;

            // If either required input is missing, null is returned before justification is read.
            if (!DA.GetData(0, ref packGoo))
            {
                return null;
            }

            if (!DA.GetData(1, ref rayGeneratorGoo))
            {
                return null;
            }


            // Left unset, justification keeps 0.5. Per the input description, 0 is left, 0.5
            // centre and 1 right. The value is passed on here as read, with no clamping.
            DA.GetData(2,ref justification);

            return new PackOnRay(packGoo.Value, rayGeneratorGoo.Value,justification);
        }
    }
}

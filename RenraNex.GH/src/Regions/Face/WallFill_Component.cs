/*
 * Builds a WallFill face strategy from a stud spacing, an optional origin and a member setup, then
 * hands it to FaceStrategyComponentBase for decoration. All three inputs are optional, so a
 * strategy is always produced. The defaults are a spacing of 16, no origin and a default
 * MemberSetup.
 */
using Grasshopper.Kernel;
using System;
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
using RenraNex.Regions.Strategies.Face.Truss;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Regions.Utility;

namespace RenraNex.GH.Regions.Face
{
    public class WallFill_Component : FaceStrategyComponentBase
    {
        /// <summary>
        /// There are three base inputs, so the decorator inputs occupy indices 3 to 5.
        /// </summary>
        protected override int BaseInputCount => 3;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("915B1DC7-5C20-48FF-A947-962C500252BA");

        public WallFill_Component() : base("[Face] Wall Fill", "Wall", "Create a wall fill strategy", "RenraNex", "04_Regions")
        {
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Spacing", "S", "Stud Spacing", GH_ParamAccess.item,16);
            // Point3d.Unset is the default so that an unconnected origin can be told apart from a
            // real point.
            pManager.AddPointParameter("Origin", "O", "Origin Point to start ", GH_ParamAccess.item,Point3d.Unset);
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member setup for vertical members", GH_ParamAccess.item);

            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override IFaceStrategy CreateBase(IGH_DataAccess DA)
        {
            var spacing = 16.0;
            var origin = Point3d.Unset;
            var memberSetupGoo = new GH_MemberSetup();


            DA.GetData(0, ref spacing);
            DA.GetData(1, ref origin);
            DA.GetData(2, ref memberSetupGoo);

            // An unset origin becomes null rather than a converted point, so WallFill receives no
            // origin. Any other point, for example (0,0,0), is converted to a STUDIO point.
            STUDIO.Core.Geometry.Point3d p3Origin = origin == Point3d.Unset ? null : origin.ToStudioPoint3d();

            var memberSetup = memberSetupGoo.Value ?? new MemberSetup();

            // Spacing is passed as read, including the default of 16 when the input is empty.
            return new WallFill(spacing,memberSetup,p3Origin);
        }
    }
}

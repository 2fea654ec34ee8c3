/*
 * Grasshopper component that builds a WallFill face strategy from a stud spacing, an optional
 * origin point and an optional member setup. The strategy is returned through CreateBase for
 * FaceStrategyComponentBase to handle.
 */
using Grasshopper.Kernel;

using Rhino.Geometry;

using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Face;

using System;

namespace RenraNexGH.Regions.Face
{
    public class WallFillStrategy : FaceStrategyComponentBase
    {   
        /// <summary>
        /// Equals the three inputs registered below.
        /// </summary>
        protected override int BaseInputCount => 3;

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("915B1DC7-5C20-48FF-A947-962C500252BA");

        public WallFillStrategy() : base(
            "[Face] Wall Fill",
            "Wall",
            "Create a wall fill strategy",
            "RenraNex",
            "04_Regions")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Spacing", "S", "Stud Spacing", GH_ParamAccess.item, 16);
            // Point3d.Unset as the default marks the origin as absent rather than a real location.
            pManager.AddPointParameter("Origin", "O", "Origin Point to start ", GH_ParamAccess.item, Point3d.Unset);
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member setup for vertical members", GH_ParamAccess.item);
            for (int i = 0; i < 3; i++)
            {
                pManager[i].Optional = true;
            }
        }
        protected override IFaceStrategy CreateBase(IGH_DataAccess DA)
        {
            double spacing = 16;
            Point3d origin = Point3d.Unset;
            var memberSetup = new GH_MemberSetup();

            DA.GetData(0, ref spacing);
            DA.GetData(1, ref origin);
            DA.GetData(2, ref memberSetup);

            // An unset origin becomes null for WallFill; any other point is converted to the
            // STUDIO point type.
            STUDIO.Core.Geometry.Point3d org = origin == Point3d.Unset ? null : origin.ToStudioPoint3d();
            // A member setup with no value is replaced by a new default MemberSetup.
            var ms = memberSetup.Value ?? new RenraNex.Regions.Utility.MemberSetup();

            return new WallFill(spacing, ms, org);            
        }
    }
}

/*
 * Builds a wall fill region strategy for vertical members. SolveInstance needs a spacing and a
 * member type, and reads an optional origin and a member-normal flag. It passes the member type id
 * to WallFill and uses null as the origin when none is given.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Regions.FillStrategies;
using RenraNex.GH.Core.Params;
using System;

namespace RenraNexGH.Regions
{

    public class WallFill_Component : STUDIOLicensedComponent
    {
        public WallFill_Component() : base("Wall Fill Strategy", "Wall", "Create a wall fill strategy", "RenraNex", "04_Regions") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Spacing", "S", "Stud Spacing", GH_ParamAccess.item, 16);
            // Point3d.Unset is the default and stands for no origin; SolveInstance turns it into
            // null.
            pManager.AddPointParameter("Origin", "O", "Origin Point to start ", GH_ParamAccess.item, Point3d.Unset);
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "Member Type for vertical members", GH_ParamAccess.item);
            // The default false means the member normal points along -X, as the description says.
            pManager.AddBooleanParameter("MemberNormalXPositive", "N", "True = member normal is +X. False = member normal is -X", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Wall Fill Strategy", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Spacing starts at 0.0, but the registered default of 16 arrives when the input is
            // unconnected.
            double spacing = 0.0;
            Point3d origin = Point3d.Unset;
            GH_MemberType ghMemberType = new GH_MemberType();
            bool normalX = false;
            // Spacing and member type are required; if either is missing the solve ends with no
            // output.
            if (!DA.GetData(0, ref spacing)) return;
            DA.GetData(1, ref origin);
            if (!DA.GetData(2, ref ghMemberType)) return;
            DA.GetData(3, ref normalX);
            // An origin equal to Point3d.Unset becomes null; any other point is converted with
            // ToTriple before it goes to WallFill.
            var pt = origin == Point3d.Unset ? null : origin.ToTriple();
            var fill = new WallFill(spacing, ghMemberType.Value.Id, pt)
            {
                MemberNormalIsXPositive = normalX
            };
            DA.SetData(0, new GH_RegionStrategy(fill));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("915B1DC7-5C20-48FF-A947-962C500252BA");
    }
}

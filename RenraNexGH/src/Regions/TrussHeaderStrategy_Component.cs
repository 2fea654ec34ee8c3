/*
 * Wraps an existing truss fill strategy in a TrussHeader with a given header height. SolveInstance
 * accepts any region strategy, checks that its value is a TrussFill, and outputs the new
 * TrussHeader as a region strategy.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Regions.FillStrategies;
using RenraNex.Regions.FillStrategies.Header;
using RenraNex.GH.Core.Params;
using System;
using Rhino.Geometry;

namespace RenraNexGH.Regions
{
    public class TrussHeaderStrategy_Component : STUDIOLicensedComponent
    {
        public TrussHeaderStrategy_Component() : base("Truss Header Strategy", "TrussHeader", "Create a Truss Header Region Strategy", "RenraNex", "04_Regions") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Height", "H", "Header Height", GH_ParamAccess.item, 12);
            // This input accepts any region strategy; only a TrussFill gets past the check in
            // SolveInstance.
            pManager.AddParameter(new RegionStrategy_Param(), "Truss Strategy", "S", "Truss Strategy", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The starting height matches the registered default of 12.
            double height = 12;
            GH_RegionStrategy rs = new GH_RegionStrategy();
            DA.GetData(0, ref height);
            // Without a strategy the solve ends early and sets no output.
            if (!DA.GetData(1, ref rs)) return;

            // The `as` cast gives null for any strategy that is not a TrussFill, such as a wall
            // fill. That case raises an error message and returns without output.
            var fillStrategy = rs.Value as TrussFill;
            if(fillStrategy == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Strategy must be a truss strategy");
                return;
            }
            var strategy = new TrussHeader(fillStrategy, height);

            DA.SetData(0, new GH_RegionStrategy(strategy));

        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("BF15690A-6BEC-46E8-ADDE-5F804901C31D");
    }
}

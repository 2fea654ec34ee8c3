/*
 * Component that collects a list of health checks and builds an assembly point generator from
 * them, with the base class adding an optional assembly condition input afterwards.
 */
using Grasshopper.Kernel;
using RenraNex.Assemblies;
using RenraNex.Drawings.Points.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Drawings.Generators.Points;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Drawing.Points.Assemblies
{
    public class HealthCheckPoints_Component : AssemblyPointGeneratorComponentBase
    {
        protected override int BaseInputCount => 1;

        #region Basic Boilerplate

        public HealthCheckPoints_Component()
          : base("[Assembly] Health Check Points", "ChckPts", "Gets points at error locations of assembly health checks",
              "RenraNex.Drawings", "Point")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override System.Guid ComponentGuid
            => new System.Guid("3B995F5B-2593-4ABA-A6B8-615EF21596DC");

        #endregion

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // List access, so all items on this input arrive together in one solve rather than one
            // solve per item.
            pManager.AddParameter(new HealthCheck_Param(), "Health Check", "C", "Health Check", GH_ParamAccess.list);
        }

        protected override IPointGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
        {
            // The list starts empty and the GetDataList result is not checked, so with nothing
            // connected an empty list is passed on. Each goo is unwrapped through its Value.
            List<GH_HealthCheck> healthChecks = [];
            DA.GetDataList(0, healthChecks);

            return new HealthCheckPoints(healthChecks.Select(g => g.Value).ToList());
        }
    }
}

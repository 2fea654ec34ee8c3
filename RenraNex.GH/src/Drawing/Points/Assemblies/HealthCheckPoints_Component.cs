/*
 * Offers a component that builds a HealthCheckPoints assembly point generator from a list of
 * health checks, inheriting the optional condition input from AssemblyPointGeneratorComponentBase.
 */
using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using STUDIO.Core.Drawings.Generators.Points;
using RenraNex.Assemblies;
using RenraNex.Drawings.Points.Assemblies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNex.GH.Drawing.Points.Assemblies
{
    public class HealthCheckPoints_Component : AssemblyPointGeneratorComponentBase
    {
        protected override int BaseInputCount => 1;
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("3B995F5B-2593-4ABA-A6B8-615EF21596DC");
        public HealthCheckPoints_Component() : base("[Assembly] Health Check Points", "ChckPts", "Gets points at error locations of assembly health checks",
            "RenraNex.Drawings", "Point")
        { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // List access, so all connected checks arrive together in one solve rather than one
            // per iteration.
            pManager.AddParameter(new HealthCheck_Param(), "Health Check", "C", "Health Check", GH_ParamAccess.list);
        }
        protected override IPointGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
        {
            var checks = new System.Collections.Generic.List<GH_HealthCheck>();
            DA.GetDataList(0, checks);
            // Unwraps each goo to its Value and copies the results into a new list; with no checks
            // connected, an empty list is passed on, not null.
            return new HealthCheckPoints(checks.Select(g => g.Value).ToList());
        }
    }
}

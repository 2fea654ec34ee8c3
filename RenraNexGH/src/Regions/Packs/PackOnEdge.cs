/*
 * Turns a pack and a half-edge condition into a region strategy. SolveInstance needs both inputs
 * and stops silently if either is missing. It then passes the pack and the condition, unchanged,
 * to the library's PackOnEdge divide strategy, and wraps that as the Strategy output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using RenraNex.Regions.Strategies.Divide;

namespace RenraNexGH.Regions.Packs
{
    public class PackOnEdge : STUDIOLicensedComponent
    {
        public PackOnEdge()
        : base("Pack On Edge Strategy", "PackEdge", "Adds a pack to an edge of a region", "RenraNex", "04_Regions") { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Pack_Param(), "Pack", "P", "Pack", GH_ParamAccess.item);
            // The condition is typed on half edges of points and lines, matching the edges the
            // divide strategy tests.
            pManager.AddParameter(new Condition_Param<IHalfEdge<Point2d, Line2d>>(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var wrappedPack = new GH_Pack();
            var wrappedCondition = new GH_Condition<IHalfEdge<Point2d, Line2d>>();

            if (!DA.GetData(0, ref wrappedPack))
            {
                return;
            }
            // Neither input is optional, so a missing condition also ends the solve with no
            // output.
            if (!DA.GetData(1, ref wrappedCondition))
            {
                return;
            }

            // The fully qualified name is required here: inside this class, the bare name
            // PackOnEdge would resolve to the component itself.
            var strategy = new RenraNex.Regions.Strategies.Divide.PackOnEdge(wrappedPack.Value, wrappedCondition.Value);
            DA.SetData(0, new GH_RegionStrategy(strategy));
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("D400846D-5092-4A70-9CB8-91C4A7A5E4EB");
    }
}

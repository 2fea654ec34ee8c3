/*
 * Gathers a list of edge setups, unwraps each one from its Grasshopper wrapper and builds a single
 * EdgesStrategy from all of them. The strategy goes out wrapped as a region strategy, so it can
 * feed any input that accepts RegionStrategy_Param. One strategy is made per solve, whatever the
 * number of setups.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Core.Helpers;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.BoundaryStrategies.Edges;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RenraNexGH.Regions
{
    public class EdgesStrategy_Component : STUDIOLicensedComponent
    {
        public EdgesStrategy_Component() : base("Edges Strategy",
                                          "Edges",
                                          "Create an edges strategy",
                                          "RenraNex",
                                          "04_Regions")



        {
        }

        /// <summary>
        /// Secondary exposure puts this component in the second group of the 04_Regions panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new EdgeSetup_Param(), "Edge Setups", "O", "Edge Setups", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_EdgeSetup> gh_edgeSetups = new List<GH_EdgeSetup>();

            // GetDataList returns false when the input has no data, and the solve then stops
            // without output.
            if (!DA.GetDataList(0, gh_edgeSetups))
                return;

            // Unwrapping keeps the input order, so setups reach EdgesStrategy in the order they
            // were connected.
            var setups = gh_edgeSetups.Select(g => g.Value).ToList();


            var strategy = new EdgesStrategy(setups);

            DA.SetData(0, new GH_RegionStrategy(strategy));

        }



        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("BB2E982E-30AC-402D-AECA-7F26843C680B");
    }



}

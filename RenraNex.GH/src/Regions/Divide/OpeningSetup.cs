/*
 * Builds the opening setup consumed by the openings division strategy, choosing which edges of an
 * opening become jambs by an angle threshold and attaching optional edge strategies for headers,
 * jambs and sills. An optional condition over 2D half-edge lists is passed into the setup. Every
 * input is optional and the GetData results are ignored, so unwired inputs fall back to the local
 * defaults. The setup is only configured here; it is applied later when a region is divided.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Divide.Openings;
using System;

namespace RenraNex.GH.Regions.Divide
{
    public class OpeningSetup : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public OpeningSetup() : base("Opening Setup", "Opening", "Create an opening setup for use with Openings Strategy", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default of 30 is repeated in SolveInstance; both must change together to keep
            // behaviour consistent when the input is unwired.
            pManager.AddNumberParameter("Jamb Threshold", "T", "Angle an edge must be within vertical in order to generate a jamb", GH_ParamAccess.item, 30);
            pManager.AddParameter(new EdgeStrategy_Param(), "Header Strategy", "H", "Optional Edge Strategy for Headers", GH_ParamAccess.item);
            pManager.AddParameter(new EdgeStrategy_Param(), "Jamb Strategy", "J", "Optional Edge Strategy for Jambs", GH_ParamAccess.item);
            pManager.AddParameter(new EdgeStrategy_Param(), "Sill Strategy", "S", "Optional Edge Strategy for Sills", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>>(), "Condition", "C", "Condition", GH_ParamAccess.item);

            // All five inputs are optional, so the component solves even with nothing connected.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new OpeningSetup_Param(), "Opening Setup", "O", "Opening setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double jambThreshold = 30;
            // Unwired strategy inputs leave these fresh wrappers, whose Value is then assigned as
            // is to the setup.
            GH_EdgeStrategy header = new GH_EdgeStrategy();
            GH_EdgeStrategy jamb = new GH_EdgeStrategy();
            GH_EdgeStrategy sill = new GH_EdgeStrategy();
            // The condition type must match the one registered for input 4, or GetData cannot fill
            // it.
            GH_Condition<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>> cond = new GH_Condition<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>>();

            // Return values are ignored on purpose of the optional inputs: a failed read just
            // keeps the default or empty wrapper.
            DA.GetData(0, ref jambThreshold);
            DA.GetData(1, ref header);
            DA.GetData(2, ref jamb);
            DA.GetData(3, ref sill);
            DA.GetData(4, ref cond);

            // The condition goes through the constructor while the threshold and the three
            // strategies are set afterwards as properties.
            JambsAndHeadersOpeningSetup setup = new JambsAndHeadersOpeningSetup(cond.Value)
            {
                JambThreshold = jambThreshold,
                Header = header.Value,
                Jamb = jamb.Value,
                Sill = sill.Value
            };
            // Output 0 is the only output; the setup is wrapped for use by the openings strategy.
            DA.SetData(0, new GH_OpeningSetup(setup));
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("A1B95985-3D7D-4F1A-A795-B5F5F5898BE2");
    }
}

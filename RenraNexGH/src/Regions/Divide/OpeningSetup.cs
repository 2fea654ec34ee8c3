/*
 * Assembles a JambsAndHeadersOpeningSetup from optional inputs and outputs it wrapped as
 * GH_OpeningSetup for the Openings Strategy component. Every input has a fallback. The jamb
 * threshold falls back to 30. The header, jamb and sill edge strategies and the condition fall
 * back to whatever their empty wrappers hold. The condition goes to the setup's constructor, and
 * the threshold and the three strategies are assigned afterward by the object initializer.
 */
#region Usings

using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using RenraNex.Regions.Strategies.Divide.Openings;
// ReSharper disable ArrangeNamespaceBody

#endregion Usings

namespace RenraNexGH.Regions.Divide
{
    public class OpeningSetup : STUDIOLicensedComponent
    {
        /// <inheritdoc />
        public OpeningSetup() : base("Opening Setup", "Opening", "Create an opening setup for use with Openings Strategy", "RenraNex", "04_Regions")
        {
        }

        #region Overrides of DocumentObject

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        #endregion Overrides of DocumentObject

        #region Overrides of STUDIOComponent

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default of 30 here matches the fallback in SolveInstance; the description
            // measures it as an angle from vertical.
            pManager.AddNumberParameter("Jamb Threshold", "T", "Angle an edge must be within vertical in order to generate a jamb", GH_ParamAccess.item, 30.0);
            pManager.AddParameter(new EdgeStrategy_Param(), "Header Strategy", "H", "Optional Edge Strategy for Headers", GH_ParamAccess.item);
            pManager.AddParameter(new EdgeStrategy_Param(), "Jamb Strategy", "J", "Optional Edge Strategy for Jambs", GH_ParamAccess.item);
            pManager.AddParameter(new EdgeStrategy_Param(), "Sill Strategy", "S", "Optional Edge Strategy for Sills", GH_ParamAccess.item);
            // This condition tests a whole half-edge list of the 2D subdivision, not a single half
            // edge as the edge-strategy decorators do.
            pManager.AddParameter(new Condition_Param<STUDIO.Core.Geometry.DoublyConnectedEdgeList.HalfEdgeList<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d, STUDIO.Core.Geometry.Subdivision.Vertex2d, STUDIO.Core.Geometry.Subdivision.HalfEdge2d, STUDIO.Core.Geometry.Subdivision.Face2d>>(), "Condition", "C", "Condition", GH_ParamAccess.item);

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

        #region Overrides of Component

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // These locals hold the defaults, and GetData overwrites one only when its input
            // supplies data, which is why the return values are not checked.
            double jambThreshold = 30.0;
            GH_EdgeStrategy header = new GH_EdgeStrategy();
            GH_EdgeStrategy jamb = new GH_EdgeStrategy();
            GH_EdgeStrategy sill = new GH_EdgeStrategy();
            GH_Condition<STUDIO.Core.Geometry.DoublyConnectedEdgeList.HalfEdgeList<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d, STUDIO.Core.Geometry.Subdivision.Vertex2d, STUDIO.Core.Geometry.Subdivision.HalfEdge2d, STUDIO.Core.Geometry.Subdivision.Face2d>> condition = new GH_Condition<STUDIO.Core.Geometry.DoublyConnectedEdgeList.HalfEdgeList<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d, STUDIO.Core.Geometry.Subdivision.Vertex2d, STUDIO.Core.Geometry.Subdivision.HalfEdge2d, STUDIO.Core.Geometry.Subdivision.Face2d>>();

            DA.GetData(0, ref jambThreshold);

            DA.GetData(1, ref header);
            DA.GetData(2, ref jamb);
            DA.GetData(3, ref sill);
            DA.GetData(4, ref condition);

            // The condition must be given at construction, while the threshold and the strategies
            // are set afterward; any absent strategy is set to its empty wrapper's Value.
            JambsAndHeadersOpeningSetup setup = new JambsAndHeadersOpeningSetup(condition.Value)
            {
                JambThreshold = jambThreshold,
                Header = header.Value,
                Jamb = jamb.Value,
                Sill = sill.Value
            };

            DA.SetData(0, new GH_OpeningSetup(setup));
        }

        #endregion Overrides of Component

        #endregion Overrides of STUDIOComponent

        #region Implementation of BaseGrasshopperComponent

        /// <inheritdoc />
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("A1B95985-3D7D-4F1A-A795-B5F5F5898BE2");

        #endregion Implementation of BaseGrasshopperComponent
    }
}

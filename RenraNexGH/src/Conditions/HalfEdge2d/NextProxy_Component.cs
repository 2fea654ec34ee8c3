/*
 * Provides a Grasshopper component that takes one condition typed on the 2D halfedge interface and
 * outputs it wrapped in a NextProxy. The solve reads the incoming GH_Condition wrapper, takes its
 * Value, passes it to the NextProxy constructor and wraps the result again for the output. No
 * state is kept between solves, and each solve builds a new proxy.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.HalfEdge2d;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using IHalfEdge = STUDIO.Core.Geometry.DoublyConnectedEdgeList.IHalfEdge<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d>;

namespace RenraNexGH.Conditions.HalfEdge2d
{
    /// <summary>
    /// Grasshopper component that wraps a halfedge condition so that it is tested against the
    /// halfedge's next edge instead.
    /// </summary>
    public class NextProxy_Component : STUDIOLicensedComponent
    {
        public NextProxy_Component() : base("(HalfEdge) Next Proxy"
                                        , "Next"
                                        , "Condition that uses a half edge's next as a proxy"
                                        , "RenraNex"
                                        , "Conditions")
        {
        }

        #region Exposure

        public override GH_Exposure Exposure => GH_Exposure.senary;

        #endregion

        #region Inputs / Outputs

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The typed param admits only conditions over the aliased halfedge type, which is the
            // type condition.Value needs to have to reach the NextProxy constructor.
            pManager.AddParameter(new Condition_Param<IHalfEdge>(), "HalfEdge Condition", "C", "HalfEdge Condition", GH_ParamAccess.item);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var condition = new GH_Condition<IHalfEdge>();

            // Without an incoming condition nothing is built; the freshly created wrapper is only
            // a target for the data read.
            if (!DA.GetData(0, ref condition)) return;

            var proxy = new NextProxy(condition.Value);

            // The output param is the untyped Condition_Param, so the proxy goes out in the
            // non-generic GH_Condition rather than GH_Condition<IHalfEdge>.
            DA.SetData(0, new GH_Condition(proxy));
        }

        #endregion

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper uses this GUID to find the component in saved definitions, so changing it
        /// breaks existing files that use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{4326822F-D7E1-448E-9ECB-D9301A2AFD8D}");
    }
}

/*
 * Grasshopper component that builds a face condition from a halfedge condition, applying it to the
 * face's edges. It reads the halfedge condition (required), flags for including outer and inner
 * edges, and an integer match type. These values go, in a different order from the inputs, into
 * the HalfedgeProxy constructor, and the wrapped result goes to the single output.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Conditions.PSub.Faces;

namespace RenraNexGH.Conditions.Faces
{
    /// <summary>
    /// Condition that uses a face's edges as a proxy with a half edge condition
    /// </summary>
    public class HalfedgeProxy_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HalfedgeProxy_Component() : base("(Face) Halfedge Proxy", "Edge", "Condition that uses a face's edges as a proxy with a half edge condition", "RenraNex", "Conditions") { }

        /// <summary>
        /// Exposure for ribbon
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.octonary;

        /// <summary>
        /// Register Input Params
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The typed parameter accepts only conditions over HalfEdge2d, which are the
            // edge-level conditions this proxy applies.
            pManager.AddParameter(new Condition_Param<HalfEdge2d>(), "HalfEdge Condition", "C", "HalfEdge Condition", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Include Outer Edges", "O", "Include outer edges", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Include Inner Edges", "I", "Include inner edges", GH_ParamAccess.item, true);
            // The integer is cast straight to MatchType in SolveInstance. Its meaning therefore
            // rests on the enum's numeric values, which this description lists as 0 None, 1 Any
            // and 2 All.
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, 2);
        }

        /// <summary>
        /// register output params
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solve instance
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // This is a placeholder wrapper; GetData replaces it when input 0 has data.
            GH_Condition<HalfEdge2d> halfEdgeCondition = new GH_Condition<HalfEdge2d>();
            bool includeOuter = true;
            bool includeInner = true;
            int iMatchType = 2;

            // Only the halfedge condition is required. The return values of the next three reads
            // are ignored, so if any of them fails the local starting value stands, and each
            // starting value matches the registered default.
            if (!DA.GetData(0, ref halfEdgeCondition)) return;
            DA.GetData(1, ref includeOuter);
            DA.GetData(2, ref includeInner);
            DA.GetData(3, ref iMatchType);

            // The constructor takes the condition, then the match type, then the outer flag, then
            // the inner flag. Input indices 1–3 are reordered here, so swapping includeOuter and
            // includeInner would silently invert their meaning.
            var cond = new HalfedgeProxy(halfEdgeCondition.Value, (MatchType)iMatchType, includeOuter, includeInner);
            DA.SetData(0, new GH_Condition(cond));
        }

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Component Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("8E3394FA-2D41-465F-9BCC-81EAFE77FABE");
    }
}

/*
 * Turns a half-edge condition into a face condition through HalfedgeProxy. Only the half-edge
 * condition is required. The three other inputs carry defaults (both edge flags true, match type
 * All), and their GetData results are ignored, so a failed read keeps the local value set before
 * it. The wrapped condition, the cast match type and the two edge flags go to the proxy, which is
 * output as a plain GH_Condition.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.GH.Utility.Parameters;
using System;

namespace RenraNex.GH.Conditions.Faces
{
    public class HalfedgeProxy_Component : STUDIOLicensedComponent
    {
        public HalfedgeProxy_Component() : base("(Face) Halfedge Proxy", "Edge",
            "Condition that uses a face's edges as a proxy with a half edge condition", 
            "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.octonary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<HalfEdge2d>(),
                "HalfEdge Condition", "C", "HalfEdge Condition", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Include Outer Edges", "O", "Include outer edges", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Include Inner Edges", "I", "Include inner edges", GH_ParamAccess.item, true);
            // The default is stored as the integer value of MatchType.All, which matches the local
            // default in SolveInstance.
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, (int)MatchType.All);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var condition = new GH_Condition<HalfEdge2d>();
            var includeOuter = true;
            var includeInner = true;
            var matchType = (int)MatchType.All;

            if (!DA.GetData(0, ref condition)) return;
            DA.GetData(1, ref includeOuter);
            DA.GetData(2, ref includeInner);
            // The integer is cast straight to MatchType, so the numbering in the input description
            // has to stay in step with the enum's values.
            DA.GetData(3, ref matchType);
            var proxy = new STUDIO.Core.Conditions.PSub.Faces.HalfedgeProxy(condition.Value,
                (MatchType)matchType, includeOuter, includeInner);

            DA.SetData(0, new GH_Condition(proxy));
        }
        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("8E3394FA-2D41-465F-9BCC-81EAFE77FABE");
    }
}

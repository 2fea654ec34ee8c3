/*
 * Wraps a condition over a 2D half-edge list in OuterLoopProxy. Per the component description,
 * this applies the condition to a face's outer edge loop. The result is output as an untyped
 * condition.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Conditions;
namespace RenraNexGH.Conditions.Faces
{
    public class OuterLoopProxy_Component : STUDIOLicensedComponent
    {
        public OuterLoopProxy_Component()
          : base("(Face) Outer Loop Proxy", "OLoop",
              "Condition that uses a face's outer edge loop (Halfedge List) as a proxy.",
              "RenraNex", "Conditions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.octonary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // These type arguments match the GH_Condition read in SolveInstance, so the param and
            // the read agree on the condition type.
            pManager.AddParameter(new Condition_Param<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>>(),
                "Halfedge List Condition", "C", "Halfedge List Condition", GH_ParamAccess.item);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var cond = new GH_Condition<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>>();
            // Without a half-edge list condition, no output is set.
            if (!DA.GetData(0, ref cond))
                return;

            // Fully qualified because its namespace, STUDIO.Core.Conditions.PSub.Faces, has no
            // using directive here.
            var proxy = new global::STUDIO.Core.Conditions.PSub.Faces.OuterLoopProxy(cond.Value);
            DA.SetData(0, new GH_Condition(proxy));
        }

        protected override System.Drawing.Bitmap Icon => global::RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("63A6AC71-FDE1-4BAB-B251-25382BFCB5BD");
    }
}

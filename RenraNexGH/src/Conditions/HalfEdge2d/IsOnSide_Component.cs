/*
 * Grasshopper component that turns a direction vector into a halfedge IsOnSide condition. The
 * Rhino vector is converted to the library's 3D vector and then reduced to 2D; the input
 * description says only X and Y count. The resulting condition is output wrapped in GH_Condition.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Conditions.HalfEdge2d
{
    public class IsOnSide_Component: STUDIOLicensedComponent
    {
        public IsOnSide_Component() : base("(Halfedge) Is On Side"
                                        , "Side"
                                        , "Condition that tests whether a halfedge is on a certain side"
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
            pManager.AddVectorParameter("Direction", "D", "2D Direction Vector (only X and Y considered) pointing to side", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // With Vector3d.Unset as the starting value, the early return below leaves the output
            // empty when no direction is supplied.
            var direction = Vector3d.Unset;

            if (!DA.GetData(0, ref direction)) return;

            // The second argument, 0.01, is a fixed value passed to IsOnSide and cannot be set
            // from the canvas.
            var condition = new STUDIO.Core.Conditions.HalfEdge2d.IsOnSide(direction.ToStudioVector3d().To2d(), 0.01);

            DA.SetData(0, new GH_Condition(condition));
        }

        #endregion

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("{6DA2F5BE-E2E7-41CE-B320-4193E558D213}");
    }
}

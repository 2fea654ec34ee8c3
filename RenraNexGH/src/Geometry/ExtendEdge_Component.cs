/*
 * Grasshopper component that extends one half edge of a planar subdivision, chosen by a Guid
 * input, and outputs the resulting subdivision on the input's plane. Length defaults to
 * double.MaxValue, which the parameter description gives as "extend until another edge is hit".
 * Forward defaults to true. The half edge is looked up in the wrapped edge list and set on an
 * ExtendEdge operation, and the result of Execute is wrapped again with a clone of the input
 * plane.
 */
using System;

using Grasshopper.Kernel;

using Rhino;
using Rhino.Geometry;

using STUDIO.GH.Components;

using RenraNexGH.Params;

using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Geometry.Subdivision;
using System.Drawing;

namespace RenraNexGH.Geometry
{
    public class ExtendEdge_Component : STUDIOLicensedComponent
    {
        public ExtendEdge_Component() : base("ExtendEdge", "Extend", "Extend a Psub edge", "RenraNex", "08_Geometry") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Planar Subdivision", GH_ParamAccess.item);
            pManager.AddParameter(new Guid_Param(), "ID", "ID", "ID of the half edge to extend", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "L", "Maximum extension length. If none provided, edge will extend until it hits another edge.", GH_ParamAccess.item, double.MaxValue);
            pManager.AddBooleanParameter("Forward", "F", "Whether to extend forward", GH_ParamAccess.item, true);

            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Planar Subdivision", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PlanarSubdivision gh_psub = new GH_PlanarSubdivision();
            Guid id = Guid.Empty;
            double maxLength = double.MaxValue;
            bool forward = true;

            if (!DA.GetData(0, ref gh_psub)) return;
            // This input uses a Guid parameter rather than text, so no string-parsing step is
            // needed before the lookup.
            if (!DA.GetData(1, ref id)) return;
            DA.GetData(2, ref maxLength);
            DA.GetData(3, ref forward);

            Dcel<STUDIO.Core.Geometry.Point2d, Line2d> dcel = gh_psub.Value;

            // An id not found in this subdivision sets the output to null and reports an error,
            // and the operation is never constructed.
            if(!dcel.TryGetHalfEdge(id, out var halfEdge))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, String.Format("Psub did not contain a half edge with ID {0}.", id));
                DA.SetData(0, null);
                return;
            }

            // MaxLength and Forward are assigned after construction on every solve, so the
            // operation receives the defaults whenever the optional inputs are unconnected.
            var operation = new ExtendEdge(dcel, halfEdge);
            operation.MaxLength = maxLength;
            operation.Forward = forward;

            var output = operation.Execute();
            var plane = gh_psub.Plane3d.Clone();

            DA.SetData(0, new GH_PlanarSubdivision(new PSub(output), plane));
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("480FDEB6-9D23-406C-A241-821BDF6D8F9C");
    }
}

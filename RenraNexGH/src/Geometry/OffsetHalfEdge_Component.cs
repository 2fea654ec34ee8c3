/*
 * Splits a face of a planar subdivision by offsetting one half edge by a distance; the half edge
 * is picked by a Guid given as text. The subdivision, id and distance feed an OffsetEdge
 * operation. Its Execute result is wrapped in a new PSub and paired again with the incoming plane.
 */
namespace RenraNexGH.Geometry
{
    using System;
    using STUDIO.Core.Geometry.Subdivision.Operations;
    using STUDIO.Core.Geometry.Subdivision;
    using STUDIO.RhinoCommon.Extensions;
    using STUDIO.GH.Components;
    using Params;

    public class OffsetHalfEdge_Component : STUDIOLicensedComponent
    {
        public OffsetHalfEdge_Component()
          : base("Offset HalfEdge", "OffsetHE", "Split a face by offsetting a half edge", "RenraNex", "08_Geometry")
        { }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.primary;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Planar Subdivision", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "ID of half edge to offset", Grasshopper.Kernel.GH_ParamAccess.item);
            // Distance defaults to 10.0, and the local default in SolveInstance matches it.
            pManager.AddNumberParameter("Distance", "D", "Distance to offset", Grasshopper.Kernel.GH_ParamAccess.item, 10.0);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Planar Subdivision", Grasshopper.Kernel.GH_ParamAccess.item);
        }


        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            Params.GH_PlanarSubdivision pSub = null;
            var idStr = string.Empty;
            double dist = 10.0;

            // All three inputs must be read before any work happens. If one is missing, the solve
            // ends quietly with no output.
            if (!DA.GetData(0, ref pSub)) return;
            if (!DA.GetData(1, ref idStr)) return;
            if (!DA.GetData(2, ref dist)) return;

            // The ID arrives as text, so it is parsed here. A string that is not a Guid fails
            // TryParse, and the component reports an error instead of running the operation.
            if(!Guid.TryParse(idStr, out var id))
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, $"Unable to parse Guid '{idStr}'");
                return;
            }

            // The operation receives the subdivision held by the input parameter, the parsed id
            // and the distance.
            var op = new OffsetEdge(pSub.Value, id, dist);
            var pSubOut = new PSub(op.Execute());

            // The output reuses the input's Plane3d, so the new subdivision is placed in the same
            // plane as the one it came from.
            DA.SetData(0, new Params.GH_PlanarSubdivision(pSubOut, pSub.Plane3d));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D0374642-CEBD-415C-BE0B-F0DC84C0E49F");
    }
}

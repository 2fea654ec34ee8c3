/*
 * Grasshopper component that extends one half edge of a PSub, picked by its ID, with the
 * ExtendEdge operation. It outputs the result as a new PSub on a clone of the input's plane. If
 * the PSub has no half edge with that ID, the component adds an error and outputs null instead.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Geometry.PSubs
{
    public class ExtendEdge_Component : STUDIOLicensedComponent
    {
        public ExtendEdge_Component() : base("ExtendEdge", "Extend", "Extend a PSub edge", "STUDIO", "PSub") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            pManager.AddParameter(new Guid_Param(), "ID", "ID", "ID of the half edge to extend", GH_ParamAccess.item);
            // The default double.MaxValue is the same value the local in SolveInstance starts
            // with. An unconnected Length input and a connected one with no value therefore pass
            // the same value to ExtendEdge.
            pManager.AddNumberParameter("Length", "L", "Maximum extension length. If none provided, edge will extend until it hits another edge.", GH_ParamAccess.item, double.MaxValue);
            pManager.AddBooleanParameter("Forward", "F", "Whether to extend forward", GH_ParamAccess.item, true);
        
            // make optional
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub? planarSubdivision_GH = new GH_PSub();
            var id = System.Guid.Empty;
            var maxLength = double.MaxValue;
            bool forward = true;
            if (!DA.GetData(0, ref planarSubdivision_GH)) { return; }
            if (!DA.GetData(1, ref id)) { return; }
            // Length and Forward are optional, so their return values are ignored. When no data
            // arrives, GetData leaves the ref unchanged and the defaults set above apply.
            DA.GetData(2, ref maxLength);
            DA.GetData(3, ref forward);

            if (!planarSubdivision_GH!.Value.TryGetHalfEdge(id, out var halfEdge))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Psub did not contain a half edge with ID {id}.");
                // The output is set to null alongside the error, so downstream components receive
                // no PSub for this item.
                DA.SetData(0, null);
                return;
            }

            PSubOperation extendEdge = new ExtendEdge(planarSubdivision_GH.Value, halfEdge!) { MaxLength = maxLength, Forward = forward };
            var newSub = extendEdge.Execute();
            var plane = planarSubdivision_GH.Plane3d.Clone();
            DA.SetData(0, new GH_PSub(new PSub(newSub), plane));
        }
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("480FDEB6-9D23-406C-A241-821BDF6D8F9C");
    }
}

/*
 * Grasshopper component that extends one half edge of a PSub and outputs the result as a new PSub
 * on a cloned copy of the input plane. SolveInstance reads the PSub and the half-edge Guid, then
 * the optional length and direction. It looks the edge up and hands both to an ExtendEdge
 * operation. The result of Execute is wrapped in a fresh PSub.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Geometry.PSubs
{
    public class ExtendEdge_Component : STUDIOLicensedComponent
    {
        public ExtendEdge_Component() : base("ExtendEdge", "Extend", "Extend a PSub edge", "STUDIO", "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            pManager.AddParameter(new Guid_Param(), "ID", "ID", "ID of the half edge to extend", GH_ParamAccess.item);
            // double.MaxValue is the default, so an unset Length places no practical cap on the
            // extension distance.
            pManager.AddNumberParameter("Length", "L", "Maximum extension length. If none provided, edge will extend until it hits another edge.", GH_ParamAccess.item, double.MaxValue);
            pManager.AddBooleanParameter("Forward", "F", "Whether to extend forward", GH_ParamAccess.item, true);

            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub planarSubdivision_GH = new();
            Guid id = Guid.Empty;
            double maxLength = double.MaxValue;
            bool forward = true;

            if (!DA.GetData(0, ref planarSubdivision_GH)) return;
            if (!DA.GetData(1, ref id)) return;
            // The empty branches make Length and Forward best-effort reads: if no value arrives,
            // the locals keep double.MaxValue and true.
            if (!DA.GetData(2, ref maxLength)) { }
            if (!DA.GetData(3, ref forward)) { }

            // An unknown Guid posts an error and sets the output to null rather than passing the
            // input PSub through.
            if (!planarSubdivision_GH.Value.TryGetHalfEdge(id, out var halfEdge))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Psub did not contain a half edge with ID {id}.");
                DA.SetData(0, null);
                return;
            }

            var extendEdge = new ExtendEdge(planarSubdivision_GH.Value, halfEdge)
            {
                MaxLength = maxLength,
                Forward = forward
            };

            var extended = extendEdge.Execute();

            // The output gets the result of Clone on the input's Plane3d rather than the input's
            // own reference.
            var plane = planarSubdivision_GH.Plane3d.Clone();

            DA.SetData(0, new GH_PSub(new STUDIO.Core.Geometry.Subdivision.PSub(extended), plane));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("480FDEB6-9D23-406C-A241-821BDF6D8F9C");
    }
}

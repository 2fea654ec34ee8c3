/*
 * Looks up one half edge of a PSub by its Guid text and outputs its related elements as Rhino
 * geometry: origin and destination points, twin, next and previous half edges as lines, and the
 * incident face as a Brep. Input checks match Deconstruct Face: the PSub, the text, the Guid
 * parse, then a lookup in the core PSub held in Value, with errors for the last two. Each related
 * element is then resolved by its Id through the GH_PSub wrapper's GetVertex, GetHalfEdge and
 * GetFace, so the outputs are whatever geometry the wrapper returns for those ids. The PSub is
 * only read.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;

namespace RenraNexGH.Geometry.PSubs
{
    public class DeconstructHalfEdge_Component : STUDIOLicensedComponent
    {
        public DeconstructHalfEdge_Component() : base("Deconstruct Half Edge", "DeHalfEdge", "Deconstruct a half edge", "STUDIO", "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub containing item", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "ID of half edge to deconstruct", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Origin", "O", "Origin of HalfEdge", GH_ParamAccess.item);
            pManager.AddPointParameter("Destination", "D", "Destination of HalfEdge", GH_ParamAccess.item);
            // Twin, Next and Prev are output as line geometry rather than ids. To follow the chain
            // further, an id from Deconstruct PSub is needed.
            pManager.AddLineParameter("Twin", "T", "Twin HalfEdge", GH_ParamAccess.item);
            pManager.AddLineParameter("Next", "N", "Next HalfEdge", GH_ParamAccess.item);
            pManager.AddLineParameter("Prev", "P", "Previous HalfEdge", GH_ParamAccess.item);
            pManager.AddBrepParameter("IncidentFace", "F", "Face adjacent to HalfEdge", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub? planarSubdivision_GH = null;
            string id_s = string.Empty;

            if (!DA.GetData(0, ref planarSubdivision_GH))
                return;

            if (!DA.GetData(1, ref id_s))
                return;

            if (!Guid.TryParse(id_s, out Guid id))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to parse Guid '{id_s}'");
                return;
            }

            // The lookup runs on the core PSub, and the result supplies the ids of the
            // neighbouring elements.
            if (!planarSubdivision_GH.Value.TryGetHalfEdge(id, out var halfEdge))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to find halfEdge with Guid '{id_s}'");
                return;
            }

            // Output order must match the registration order: origin, destination, twin, next,
            // prev, face.
            DA.SetData(0, planarSubdivision_GH!.GetVertex(halfEdge.Origin.Id));
            DA.SetData(1, planarSubdivision_GH!.GetVertex(halfEdge.Destination.Id));
            DA.SetData(2, planarSubdivision_GH!.GetHalfEdge(halfEdge.Twin.Id));
            DA.SetData(3, planarSubdivision_GH!.GetHalfEdge(halfEdge.Next.Id));
            DA.SetData(4, planarSubdivision_GH!.GetHalfEdge(halfEdge.Prev.Id));
            DA.SetData(5, planarSubdivision_GH!.GetFace(halfEdge.IncidentFace.Id));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("92A7D934-931E-4241-B085-13A4D6328D8D");
    }
}

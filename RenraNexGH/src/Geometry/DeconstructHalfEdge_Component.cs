/*
 * Grasshopper component that takes a planar subdivision and a half-edge id given as text, and
 * finds that half edge in the wrapped doubly connected edge list. It outputs the half edge's
 * origin and destination, its twin, next and previous half edges, and its incident face as Rhino
 * geometry. The text id is parsed into a Guid first. If the parse fails or no half edge has that
 * id, an error is reported and no output is set. Each output is built by passing a neighbouring
 * element's id back to the wrapper's lookup methods, so the neighbours come out as geometry rather
 * than as edge-list records.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;

using STUDIO.GH.Components;

using RenraNexGH.Params;

using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;

using STUDIO.RhinoCommon.Extensions;
using Rhino.Geometry;

namespace RenraNexGH.Geometry
{
    public class DeconstructHalfEdge_Component : STUDIOLicensedComponent
    {
        public DeconstructHalfEdge_Component() : base("Deconstruct Half Edge", "DeHalfEdge", "Deconstruct a half edge", "RenraNex", "08_Geometry") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Planar Subdivision containing item", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "ID of half edge to deconstruct", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Origin", "O", "Origin of HalfEdge", GH_ParamAccess.item);
            pManager.AddPointParameter("Destination", "D", "Destination of HalfEdge", GH_ParamAccess.item);
            pManager.AddLineParameter("Twin", "T", "Twin HalfEdge", GH_ParamAccess.item);
            pManager.AddLineParameter("Next", "N", "Next HalfEdge", GH_ParamAccess.item);
            pManager.AddLineParameter("Prev", "P", "Previous HalfEdge", GH_ParamAccess.item);
            pManager.AddBrepParameter("IncidentFace", "F", "Face adjacent to HalfEdge", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PlanarSubdivision gh_psub = null;
            string guid = string.Empty;

            if (!DA.GetData(0, ref gh_psub)) return;
            if (!DA.GetData(1, ref guid)) return;

            // The ID arrives as a text parameter, such as the text ids from Deconstruct Planar
            // Subdivision, so it must be parsed into a Guid before lookup. When the parse fails,
            // every output stays unset.
            if (!Guid.TryParse(guid, out Guid id))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to parse Guid '" + guid + "'");
                return;
            }
            if (!gh_psub.Value.TryGetHalfEdge(id, out var halfEdge))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to find halfEdge with Guid '" + guid + "'");
                return;
            }

            // Every output is fetched through the wrapper by id rather than by converting the
            // half-edge record directly. Origin and Destination come out as points, Twin, Next and
            // Prev as lines, and the face as a Brep, matching the registered parameter types.
            DA.SetData(0, gh_psub.GetVertex(halfEdge.Origin.Id));
            DA.SetData(1, gh_psub.GetVertex(halfEdge.Destination.Id));
            DA.SetData(2, gh_psub.GetHalfEdge(halfEdge.Twin.Id));
            DA.SetData(3, gh_psub.GetHalfEdge(halfEdge.Next.Id));
            DA.SetData(4, gh_psub.GetHalfEdge(halfEdge.Prev.Id));
            DA.SetData(5, gh_psub.GetFace(halfEdge.IncidentFace.Id));
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("92A7D934-931E-4241-B085-13A4D6328D8D");
    }
}

/*
 * Grasshopper component that splits a planar subdivision into parallel lists: vertices as points,
 * half edges as lines and faces as Breps, each followed by a list of the matching element ids as
 * text. The geometry lists come from the wrapper's converted collections, while the id lists are
 * read straight from the underlying edge list.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;

using STUDIO.GH.Components;

using RenraNexGH.Params;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using System.Drawing;

namespace RenraNexGH.Geometry
{
    public class DeconstructPlanarSubdivision_Component : STUDIOLicensedComponent
    {
        public DeconstructPlanarSubdivision_Component() : base("Deconstruct Planar Subdivision", "DePSub", "Deconstruct a planar subdivision", "RenraNex", "08_Geometry") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Planar Subdivision to deconstruct", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Vertices", "V", "Vertices", GH_ParamAccess.list);
            pManager.AddTextParameter("Vertex IDs", "VI", "Vertex IDs", GH_ParamAccess.list);
            pManager.AddLineParameter("HalfEdges", "E", "HalfEdges", GH_ParamAccess.list);
            pManager.AddTextParameter("HalfEdge IDs", "EI", "HalfEdge IDs", GH_ParamAccess.list);
            pManager.AddBrepParameter("Faces", "F", "Faces", GH_ParamAccess.list);
            pManager.AddTextParameter("Face IDs", "FI", "Face IDs", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PlanarSubdivision gh_psub = null;

            if (!DA.GetData(0, ref gh_psub)) return;

            // The code does no matching between geometry and ids. An item and its id line up only
            // by position, so pairing them relies on the wrapper's collection and the edge list
            // enumerating in the same order.
            DA.SetDataList(0, gh_psub.Vertices);
            DA.SetDataList(1, gh_psub.Value.Vertices.Select(v => v.Id));
            DA.SetDataList(2, gh_psub.HalfEdges);
            DA.SetDataList(3, gh_psub.Value.HalfEdges.Select(v => v.Id));
            DA.SetDataList(4, gh_psub.Faces);
            DA.SetDataList(5, gh_psub.Value.Faces.Select(v => v.Id));
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("0572599F-7963-4C24-97CF-FF8CDAB488A3");
    }
}

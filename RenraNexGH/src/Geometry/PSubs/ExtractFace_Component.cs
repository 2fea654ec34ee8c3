/*
 * Grasshopper component that pulls a single face, named by a Guid given as text, out of a PSub and
 * returns it as a new PSub on the input's plane. The text ID is parsed first. A generic
 * ExtractFace operation then runs once and its result is wrapped; it is typed for the 2D point,
 * line, vertex, half-edge and face classes and given a FaceBuilder2d.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList.Operations;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Geometry.PSubs
{
    public class ExtractFace_Component : STUDIOLicensedComponent
    {
        public ExtractFace_Component() : base("Extract Face", "ExFace", "Extracts a PSub face into a new PSub", "STUDIO", "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            // The ID arrives as text and is only turned into a Guid inside SolveInstance.
            pManager.AddTextParameter("ID", "ID", "ID of face to extract", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub planarSubdivision_GH = null;
            string id = string.Empty;

            if (!DA.GetData(0, ref planarSubdivision_GH)) return;
            if (!DA.GetData(1, ref id)) return;
            // Text that is not a valid Guid raises an error and returns without setting the
            // output.
            if (!Guid.TryParse(id, out var guid))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to parse Guid '{id}'");
                return;
            }

            var extractFace = new ExtractFace<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d, Vertex2d, HalfEdge2d, Face2d>(planarSubdivision_GH.Value, guid, new FaceBuilder2d());

            var face = extractFace.Execute();

            // The input's Plane3d is passed straight through, so the extracted face keeps its
            // original placement.
            DA.SetData(0, new GH_PSub(new PSub(face), planarSubdivision_GH.Plane3d));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;


        public override Guid ComponentGuid => new Guid("67486391-8777-4956-8015-5FE1E1822131");
    }
}

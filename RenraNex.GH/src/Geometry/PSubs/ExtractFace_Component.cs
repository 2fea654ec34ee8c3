/*
 * Grasshopper component that copies one face of a PSub into a new PSub on the input's plane, with
 * the face chosen by an ID given as text. The text is parsed as a Guid first, and a bad string
 * stops the solve with an error. The face is then pulled out by the generic ExtractFace operation,
 * typed over the 2D point, line, vertex, half-edge and face classes and given a FaceBuilder2d.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList.Operations;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;

namespace RenraNex.GH.Geometry.PSubs
{
    public class ExtractFace_Component : STUDIOLicensedComponent
    {
        public ExtractFace_Component() : base("Extract Face", "ExFace", "Extracts a PSub face into a new PSub", "STUDIO", "PSub") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "ID of face to extract", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub? planarSubdivision_GH = null;
            string id = string.Empty;
            if (!DA.GetData(0, ref planarSubdivision_GH)) { return; }
            // The ID input is text rather than a Guid parameter, so its format is checked here by
            // the parse below instead of by the parameter.
            if (!DA.GetData(1, ref id)) { return; }

            if (!Guid.TryParse(id, out var guidId))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to parse Guid '{id}'");
                return;
            }

            var extractedFace = new ExtractFace<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>(planarSubdivision_GH.Value, guidId, new FaceBuilder2d()).Execute();

            // The output keeps the input's Plane3d, so the extracted face sits in the same plane
            // as the PSub it came from.
            DA.SetData(0, new GH_PSub(new STUDIO.Core.Geometry.Subdivision.PSub(extractedFace), planarSubdivision_GH.Plane3d));
        }
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("67486391-8777-4956-8015-5FE1E1822131");
    }
}

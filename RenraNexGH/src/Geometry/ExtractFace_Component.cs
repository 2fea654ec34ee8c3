/*
 * Grasshopper component that copies one face of a planar subdivision, chosen by an id given as
 * text, into a subdivision of its own. The id is parsed into a Guid. The edge list's ExtractFace
 * operation then runs with a 2D face builder, and its result is wrapped as a PSub on the input's
 * plane.
 */
using System;

using Grasshopper.Kernel;

using STUDIO.GH.Components;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;

using RenraNexGH.Params;
using System.Drawing;
using Rhino.Geometry;

namespace RenraNexGH.Geometry
{
    public class ExtractFace_Component : STUDIOLicensedComponent
    {
        public ExtractFace_Component() : base("Extract Face", "ExFace", "Extracts a Planar Subdivision face into a new Planar Subdivision", "RenraNex", "08_Geometry") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Planar Subdivision containing item", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "ID of face to extract", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Extracted Planar Subdivision", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PlanarSubdivision gh_psub = null;
            string guid = string.Empty;

            if (!DA.GetData(0, ref gh_psub)) return;
            if (!DA.GetData(1, ref guid)) return;

            // Only a malformed id stops the solve here. A well-formed id is passed straight to the
            // operation, so whether the face exists is left to ExtractFace.
            if(!Guid.TryParse(guid, out Guid id))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to parse Guid '" + guid + "'");
                return;
            }

            var operation = new STUDIO.Core.Geometry.DoublyConnectedEdgeList.Operations.ExtractFace<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d>(gh_psub.Value, id, new FaceBuilder2d());
            var psub = operation.Execute();

            // The output reuses the input's Plane3d, so the extracted face keeps the placement it
            // had in the original subdivision.
            DA.SetData(0, new GH_PlanarSubdivision(new STUDIO.Core.Geometry.Subdivision.PSub(psub), gh_psub.Plane3d));
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("67486391-8777-4956-8015-5FE1E1822131");
    }
}

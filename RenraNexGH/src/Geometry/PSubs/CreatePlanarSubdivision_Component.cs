/*
 * Wraps a list of lines and a plane into a planar subdivision value for Grasshopper. SolveInstance
 * reads the line list and the plane, builds a GH_PlanarSubdivision from them, and writes it to the
 * single output. If construction fails, the error is reported as a runtime message instead of
 * being thrown.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using GH_IO.Serialization;
using Param_Plane = Grasshopper.Kernel.Parameters.Param_Plane;

namespace RenraNexGH.Geometry.PSubs
{
    public class CreatePlanarSubdivision_Component : STUDIOLicensedComponent
    {
        public CreatePlanarSubdivision_Component()
            : base("Create Planar Subdivision", "PlanarSub", "Create a planar subdivision", "STUDIO",
                "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Both inputs are required. Index 0 is the line list and index 1 is the plane, which are
        /// the indices SolveInstance reads.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter(
                "Lines",
                "L",
                "Network of lines to subdivide plane",
                GH_ParamAccess.list);
            pManager.AddPlaneParameter(
                "Plane",
                "P",
                "Plane to subdivide",
                GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(
                new PlanarSubdivision_Param(),
                "Planar Subdivision",
                "PS",
                "Subdivision of plane with provided lines",
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var lines = new List<Line>();
            // Plane.Unset only holds the place until the read below, which returns early when no
            // plane arrives.
            var plane = Plane.Unset;
            
            if (!DA.GetDataList(0, lines)) return;
            if (!DA.GetData(1, ref plane)) return;
            
            // Any exception thrown while building the subdivision becomes a component error
            // message, and the output is explicitly set to null.
            try
            {
                var psub = new GH_PlanarSubdivision(plane, lines);
                DA.SetData(0, psub);
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                DA.SetData(0, null);
            }
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D9E6E060-C13E-45E0-ABE6-F22E3D9B2D6D");
    }
}

/*
 * Grasshopper component that takes a list of lines and one plane, builds a GH_PlanarSubdivision
 * from them and sends it to its single output. SolveInstance reads the inputs by index in the
 * order they are registered, so the lines must stay at input 0 and the plane at input 1.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.GH.Components;
using RenraNexGH.Params;
using System;
using System.Collections.Generic;
using System.Drawing;
using GeomConvert = STUDIO.RhinoCommon.Extensions.GeometryConversions;

namespace RenraNexGH.Geometry
{
    /// <summary>
    /// Builds a planar subdivision from a network of lines lying in a plane.
    /// </summary>
    public class CreatePlanarSubdivision_Component
        : STUDIOLicensedComponent
    {
        /// <summary>
        /// The last two base arguments set the tab and panel where the component appears in the
        /// Grasshopper toolbar.
        /// </summary>
        public CreatePlanarSubdivision_Component()
            : base("Create Planar Subdivision", "PlanarSub", "Create a planar subdivision", "RenraNex", "08_Geometry")
        { }

        #region Method

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access hands the whole line network to a single SolveInstance call instead of
            // running once per line.
            pManager.AddLineParameter("Lines", "L", "Network of lines to subdivide plane", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "P", "Plane to subdivide", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Item access means each solve produces exactly one subdivision, or null when building
            // it fails.
            pManager.AddParameter(new PlanarSubdivision_Param(), "Planar Subdivision", "PS", "Subdivision of plane with provided lines", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Line> lines = new List<Line>();
            Plane plane = Plane.Unset;

            // If either input cannot be collected, the method returns before building anything and
            // the output stays empty.
            if(!DA.GetDataList(0, lines)) { return; }
            // The plane starts as Plane.Unset and is only used after GetData succeeds in
            // overwriting it.
            if(!DA.GetData(1, ref plane)) { return; }

            // Building the subdivision can throw on bad line networks. The error is shown on the
            // component, and output 0 is set to null instead of stopping the whole solution.
            try
            {
                GH_PlanarSubdivision subdivision = new GH_PlanarSubdivision(plane, lines);
                DA.SetData(0, subdivision);
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                DA.SetData(0, null);
            }
        }

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        /// <summary>
        /// Saved Grasshopper documents find this component by this GUID, so changing it breaks
        /// existing files that use the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("D9E6E060-C13E-45E0-ABE6-F22E3D9B2D6D");

        #endregion
    }

}

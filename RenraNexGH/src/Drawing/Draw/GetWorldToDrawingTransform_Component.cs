using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Linq;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Drawings;

namespace RenraNexGH.Drawing.Draw
{
    /// <summary>
    /// Exposes the transform that maps 3D world coordinates into the drawing placed on its drawing
    /// plane.
    /// </summary>
    public class GetWorldToDrawingTransform_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the GetWorldToDrawingTransform_Component class.
        /// </summary>
        public GetWorldToDrawingTransform_Component()
            : base(
                name: "Get World To Drawing Transform",
                nickname: "XDraw",
                description: "Gets a transformation from 3d world space to the drawing",
                category: "RenraNex.Drawings",
                subCategory: "Draw")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new STUDIO.GH.Drawings.Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTransformParameter("Transform", "T", "World to drawing transform", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Starts from an empty goo so GetData has a target; if the input is missing the method
            // returns before Value is read.
            GH_Drawing goo = new GH_Drawing();
            if (!DA.GetData(0, ref goo)) { return; }
            // The transform depends on both the drawing contents and the plane the drawing was
            // placed on, so moving the plane changes the result.
            STUDIO.Core.Geometry.Transform xTransform = goo.Value.BuildWorldToDrawingTransform(goo.DrawingPlane.ToStudioPlane());
            // Converted back to a RhinoCommon transform so it can be applied to Rhino geometry
            // downstream.
            DA.SetData(0, xTransform.ToRhinoTransform());
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("B5902743-948F-4B40-878A-3FBCFB8E8CF2");
    }
}

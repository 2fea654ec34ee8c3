/*
 * Outputs the transform that maps 3D world coordinates into a drawing's space. The drawing builds
 * this transform from the plane stored with it, with conversions between Rhino and STUDIO plane
 * and transform types on either side.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Drawing.Draw
{
    public class GetWorldToDrawingTransform_Component : STUDIOLicensedComponent
    {
        public GetWorldToDrawingTransform_Component()
          : base("Get World To Drawing Transform", "XDraw", "Gets a transformation from 3d world space to the drawing", "RenraNex.Drawings", "Draw") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTransformParameter("Transform", "T", "World to drawing transform", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Drawing drawing_gh = new();
            if (!DA.GetData(0, ref drawing_gh))
                return;

            // The plane used is the DrawingPlane carried in GH_Drawing. The same drawing placed on
            // another plane, for instance through the Draw component's DP input, yields a
            // different transform.
            var drawingTransform = drawing_gh.Value.BuildWorldToDrawingTransform(drawing_gh.DrawingPlane.ToStudioPlane());

            DA.SetData(0, drawingTransform.ToRhinoTransform());
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("B5902743-948F-4B40-878A-3FBCFB8E8CF2");
    }
}

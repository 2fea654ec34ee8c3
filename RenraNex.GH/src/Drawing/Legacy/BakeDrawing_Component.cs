using System;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Drawings;
using Rhino.Geometry;

namespace RenraNex.GH.Drawing.Legacy
{
    /// <summary>
    /// Legacy component that bakes a drawing into the document, optionally into a named layout.
    /// </summary>
    public class BakeDrawing_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public BakeDrawing_Component() : base(
            name: "Bake Drawing",
            nickname: "BakeDraw",
            description: "Bake a drawing to Rhino",
            category: "RenraNex",
            subcategory: "07_Drawing")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexDrawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
            pManager.AddTextParameter("Layout", "L", "Optional name of layout space to bake to", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Bake", "B", "Bake Drawing", GH_ParamAccess.item, false);

            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Drawing_GH drawing = null;
            string layout = string.Empty;
            bool bake = false;

            // Nothing is baked without a drawing.
            if (!DA.GetData(0, ref drawing)) return;
            DA.GetData(1, ref layout);
            DA.GetData(2, ref bake);

            // Baking happens only while the toggle is true, and it repeats on every solve while it
            // stays true.
            if (bake)
            {
                // An empty name bakes into the current view. Only a named layout that cannot be
                // set stops the bake.
                if (layout != string.Empty)
                {
                    var success = drawing.Value.SetView(layout);
                    if (!success)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provided Layout does not exist. Drawing will not be baked.");
                        return;
                    }
                }
                drawing.Value.Bake();
            }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("787F36A2-36A9-4717-A02D-0715A3BFCF37");
    }
}

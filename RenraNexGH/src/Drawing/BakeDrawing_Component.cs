/*
 * Bakes a drawing into the Rhino document when the Bake toggle is true, optionally switching it to
 * a named layout first. If a layout name is given and SetView reports failure, a warning is raised
 * and nothing is baked. The component has no outputs.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;

using STUDIO.GH.Components;
using STUDIO.GH.Drawing;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.RhinoCommon.Drawings;
using RenraNex.Drawings;
using STUDIO.RhinoCommon;

namespace RenraNexGH.Drawing
{
    public class BakeDrawing_Component : STUDIOLicensedComponent
    {
        public BakeDrawing_Component() : base("Bake Drawing", "BakeDraw", "Bake a drawing to Rhino", "RenraNex", "07_Drawing")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexDrawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
            pManager.AddTextParameter("Layout", "L", "Optional name of layout space to bake to", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Bake", "B", "Bake Drawing", GH_ParamAccess.item, false);
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        /// <summary>
        /// No outputs are registered, so the component acts only through the bake side effect.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Drawing_GH drawing = null; 
            // Starts empty so that, when the optional layout input is missing, the SetView step is
            // skipped and the drawing bakes without a view change.
            var viewName = string.Empty;
            var bake = false;

            if(!DA.GetData(0, ref drawing))
            {
                return;
            }

            DA.GetData(1, ref viewName);
            DA.GetData(2, ref bake);

            // Bake defaults to false. Each solution run while it is true calls Bake again, so a
            // toggle left on bakes once more on every recompute.
            if (bake)
            {
                if (viewName != string.Empty)
                {
                    var success = drawing.Value.SetView(viewName);

                    if (!success)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provided Layout does not exist. Drawing will not be baked.");
                        return; 
                    }
                }

                drawing.Value.Bake();
            }
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("787F36A2-36A9-4717-A02D-0715A3BFCF37");
    }
}

/*
 * Grasshopper component that takes a drawing, an optional layout name and a bake toggle, and bakes
 * the drawing into the Rhino document when the toggle is true. It has no outputs, so the bake is
 * its only effect. When a layout name is given, the drawing is first set to that layout view. If
 * that switch fails, the bake stops with a warning.
 */
using System;

using Grasshopper.Kernel;

using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.RhinoCommon.Drawings;

using RenraNex.GH.Base.Attributes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Drawing.Legacy
{
    /// <summary>
    /// Bake a drawing to Rhino
    /// </summary>
    public class BakeDrawing_Component : STUDIOLicensedComponent
    {
        public BakeDrawing_Component() : base("Bake Drawing", "BakeDraw", "Bake a drawing to Rhino", "RenraNex", "07_Drawing") { }
        public override GH_Exposure Exposure => GH_Exposure.octonary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexDrawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
            pManager.AddTextParameter("Layout", "L", "Optional name of layout space to bake to", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Bake", "B", "Bake Drawing", GH_ParamAccess.item, false);

            // Layout and Bake are optional. An unconnected Bake keeps its default of false, so
            // nothing is baked until it is set.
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

            if (!DA.GetData(0, ref drawing)) { return; }
            DA.GetData(1, ref layout);
            DA.GetData(2, ref bake);

            if (bake)
            {
                // An empty layout name skips SetView entirely, and the drawing bakes to its
                // current view. SetView runs only for a non-empty name, and its false result is
                // what blocks the bake.
                if (layout != string.Empty && !drawing.Value.SetView(layout)) 
                { 
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provided Layout does not exist. Drawing will not be baked.");
                    return;
                }
                drawing.Value.Bake();
            }
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("787F36A2-36A9-4717-A02D-0715A3BFCF37");
    }
}

/*
 * A Grasshopper component that takes any object, a list of drawing generators and a view plane,
 * and builds a Drawing from them. It then shifts the drawing by the X and Y justification
 * fractions and outputs it paired with a drawing plane. SolveInstance reads the inputs by index,
 * so the order in RegisterInputParams and the indices in the GetData calls must stay in step. A
 * missing object, generator list or view plane ends the solve with no output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.Core.Drawings;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Obsolete
{
    public class Draw_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public Draw_Component_OBSOLETE() : base("Draw", "Draw", "Draw an object using drawing generators", "RenraNex.Drawings", "Draw") { }

        /// <summary>
        /// The two flags combine bitwise; hidden keeps the component off the toolbar panels.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden | GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Object", "O", "Object to draw", GH_ParamAccess.item);
            // List access delivers every connected generator in a single solve, not one solve per
            // generator.
            pManager.AddParameter(new DrawingGenerator_Param(), "Drawing Generators", "G", "Drawing generators", GH_ParamAccess.list);
            pManager.AddPlaneParameter("View Plane", "VP", "View Plane", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Drawing Plane", "DP", "Drawing Plane", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("X Justification", "X", "X Justification", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Y Justification", "Y", "Y Justification", GH_ParamAccess.item, 0.5);

            // Only indices 3 to 5 are optional, and they fall back to their registered defaults
            // (WorldXY, 0.5, 0.5). The object, generators and view plane must all be connected.
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Direct Input
            IGH_Goo objectGoo = null;
            List<GH_DrawingGenerator> generatorGoos = new List<GH_DrawingGenerator>();
            // Plane.Unset is only a placeholder, because the GetData call on index 2 must succeed
            // or the solve returns.
            Plane viewPlane = Plane.Unset;

            // Optional Input
            Plane drawingPlane = Plane.WorldXY;
            double hJustification = 0.5;
            double vJustification = 0.5;
            
            // Retrieve Data
            if (!DA.GetData(0, ref objectGoo)) return;
            if (!DA.GetDataList(1, generatorGoos)) return;
            if (!DA.GetData(2, ref viewPlane)) return;
            // The return values of the optional reads are ignored. On failure each local keeps its
            // initial value, which matches the registered default.
            DA.GetData(3, ref drawingPlane);
            DA.GetData(4, ref hJustification);
            DA.GetData(5, ref vJustification);

            // Convert Data
            object obj = objectGoo?.ScriptVariable();
            if (obj is null) return;
            List<IDrawingGenerator> generators = generatorGoos.Select(g => g.Value).ToList();
            // An empty generator list ends the solve here, before Drawing.Create is ever reached.
            if (generators.Count == 0) return;
            ViewSettings viewSettings = new ViewSettings(viewPlane.ToStudioPlane());

            // Draw
            Drawing drawing = Drawing.Create(obj, generators, viewSettings);
            // Justify acts on the finished drawing, so it must run after Create. The fractions are
            // passed through unclamped.
            drawing.Justify(hJustification, vJustification);

            // The drawing plane plays no part in building the drawing; it only travels with the
            // output goo.
            DA.SetData(0, new GH_Drawing(drawing, drawingPlane));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("B89E6BBD-612A-4CD7-AF54-19466C656E16");
    }
}

/*
 * Turns one object into a drawing by running a list of drawing generators against it from a view
 * plane, then pairs the result with a drawing plane for placement. The object, generators and view
 * plane are all required, and if any one is missing the solve ends with no output. The drawing
 * plane falls back to world XY.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Style;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Drawing.Draw
{
    public class Draw_Component : STUDIOLicensedComponent
    {
        public Draw_Component()
          : base("Draw", "Draw", "Draw an object using drawing generators", "RenraNex.Drawings", "Draw") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Object", "O", "Object to draw", GH_ParamAccess.item);
            pManager.AddParameter(new DrawingGenerator_Param(), "Drawing Generators", "G", "Drawing generators", GH_ParamAccess.list);
            pManager.AddPlaneParameter("View Plane", "VP", "View Plane", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Drawing Plane", "DP", "Drawing Plane", GH_ParamAccess.item, global::Rhino.Geometry.Plane.WorldXY);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo item = null;
            List<GH_DrawingGenerator> generators = [];
            global::Rhino.Geometry.Plane viewPlane = global::Rhino.Geometry.Plane.Unset;
            global::Rhino.Geometry.Plane drawingPlane = global::Rhino.Geometry.Plane.WorldXY;

            // GetData returns false when an input has no data, so these early returns leave the
            // output empty instead of drawing with unset values.
            if (!DA.GetData(0, ref item))
                return;

            if (!DA.GetDataList(1, generators))
                return;

            if (!DA.GetData(2, ref viewPlane))
                return;

            DA.GetData(3, ref drawingPlane);

            // ScriptVariable unwraps the Grasshopper goo to the underlying value. A null item or a
            // null unwrapped value stops the solve here.
            object obj = item?.ScriptVariable();
            if (obj == null)
                return;

            // The wrappers are stripped so Drawing.Create receives the generators themselves. An
            // empty list produces no drawing.
            var unwrapped = generators.Select(g => g.Value).ToList();
            if (unwrapped.Count == 0)
                return;

            var view = new ViewSettings(viewPlane.ToStudioPlane());

            var drawing = STUDIO.Core.Drawings.Drawing.Create(
                obj,
                unwrapped,
                view
            );

            // The drawing plane is not used to build the drawing. It is stored in GH_Drawing,
            // where the transform component later reads it as DrawingPlane.
            DA.SetData(0, new GH_Drawing(drawing, drawingPlane));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("4b21fe1c-c89f-4c2a-b196-4c0e1b7fcfe5");
    }
}

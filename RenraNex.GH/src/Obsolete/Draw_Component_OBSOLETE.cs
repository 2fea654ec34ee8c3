/*
 * Hidden Grasshopper component that draws an arbitrary input object with a list of drawing
 * generators and outputs the drawing on a chosen plane. SolveInstance unwraps the object through
 * ScriptVariable, collects each generator's Value, and converts the view plane with ToStudioPlane
 * into ViewSettings. All three are passed to Drawing.Create. The drawing is then justified by the
 * X and Y factors and wrapped, together with the drawing plane, in GH_Drawing.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Drawings;
using STUDIO.GH.Components;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Drawings;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RenraNex.GH.Obsolete
{
    public class Draw_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public Draw_Component_OBSOLETE()
          : base("Draw", "Draw",
              "Draw an object using drawing generators",
              "RenraNex.Drawings", "Draw")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // A generic parameter, so any Grasshopper value can be supplied; it is unwrapped from
            // its goo in SolveInstance.
            pManager.AddGenericParameter("Object", "O", "Object to draw", GH_ParamAccess.item);
            pManager.AddParameter(new DrawingGenerator_Param(), "Drawing Generators", "G", "Drawing generators", GH_ParamAccess.list);
            // The view plane has no default and is not optional, so the component produces nothing
            // until a plane is connected.
            pManager.AddPlaneParameter("View Plane", "VP", "View Plane", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Drawing Plane", "DP", "Drawing Plane", GH_ParamAccess.item, global::Rhino.Geometry.Plane.WorldXY);
            pManager.AddNumberParameter("X Justification", "X", "X Justification", GH_ParamAccess.item, 0.5);
            pManager.AddNumberParameter("Y Justification", "Y", "Y Justification", GH_ParamAccess.item, 0.5);
            // Indexes 3 to 5 are the drawing plane and the two justification factors, which fall
            // back to WorldXY and 0.5 through their registered defaults.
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
            IGH_Goo wrappedProxyObject = null;
            List<GH_DrawingGenerator> drawingGenerators = new List<GH_DrawingGenerator>();
            global::Rhino.Geometry.Plane viewPlane = global::Rhino.Geometry.Plane.Unset;
            global::Rhino.Geometry.Plane drawingPlane = global::Rhino.Geometry.Plane.WorldXY;
            double justificationX = 0.5;
            double justificationY = 0.5;

            if (!DA.GetData(0, ref wrappedProxyObject)) { return; }
            if (!DA.GetDataList(1, drawingGenerators)) { return; }
            if (!DA.GetData(2, ref viewPlane)) { return; }
            DA.GetData(3, ref drawingPlane);
            DA.GetData(4, ref justificationX);
            DA.GetData(5, ref justificationY);

            // ScriptVariable gives the value held by the goo; if the wrapper or that value is
            // null, the component stops with no output.
            var proxyObject = wrappedProxyObject?.ScriptVariable();
            if (proxyObject == null) { return; }

            var generators = drawingGenerators.Select(g => g.Value).ToList();
            // An empty generator list ends the solve before Drawing.Create is called.
            if (generators.Count == 0) { return; }

            // The Rhino view plane is converted to the plane type that ViewSettings takes.
            ViewSettings viewSettings = new ViewSettings(viewPlane.ToStudioPlane());
            var drawing = STUDIO.Core.Drawings.Drawing.Create(proxyObject, generators, viewSettings);
            // The factors are used exactly as read, so with nothing connected both are 0.5.
            drawing.Justify(justificationX, justificationY);

            // The drawing plane plays no part in creating or justifying the drawing; it is only
            // stored alongside it in the GH_Drawing wrapper.
            DA.SetData(0, new GH_Drawing(drawing, drawingPlane));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("B89E6BBD-612A-4CD7-AF54-19466C656E16");
    }
}

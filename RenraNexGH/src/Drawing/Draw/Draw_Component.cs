using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Display;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Drawings;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.Core.Drawings;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Drawings;

namespace RenraNexGH.Drawing.Draw
{
    /// <summary>
    /// Grasshopper component that turns any object into a drawing by running it through a list of
    /// drawing generators, then pairs the result with a drawing plane.
    /// </summary>
    public class Draw_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the Draw_Component class.
        /// </summary>
        public Draw_Component()
            : base(
                name: "Draw",
                nickname: "Draw",
                description: "Draw an object using drawing generators",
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
            pManager.AddGenericParameter("Object", "O", "Object to draw", GH_ParamAccess.item);
            pManager.AddParameter(new DrawingGenerator_Param(), "Drawing Generators", "G", "Drawing generators", GH_ParamAccess.list);
            pManager.AddPlaneParameter("View Plane", "VP", "View Plane", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Drawing Plane", "DP", "Drawing Plane", GH_ParamAccess.item, Plane.WorldXY);
            // Only the drawing plane may be left unconnected; it falls back to world XY, while
            // object, generators and view plane are required.
            pManager[3].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new STUDIO.GH.Drawings.Drawing_Param(), "Drawing", "D", "Drawing", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo goo = null;
            List<GH_DrawingGenerator> generators = new List<GH_DrawingGenerator>();
            Plane viewPlane = Plane.Unset;
            Plane drawingPlane = Plane.WorldXY;
            // Each required input returns early when missing, so the output stays empty rather
            // than holding a partial drawing.
            if (!DA.GetData(0, ref goo)) { return; }
            if (!DA.GetDataList(1, generators)) { return; }
            if (!DA.GetData(2, ref viewPlane)) { return; }
            DA.GetData(3, ref drawingPlane);
            // ScriptVariable unwraps the goo to the underlying value; a null goo or a goo with no
            // value ends the solve.
            object obj = goo?.ScriptVariable();
            if (obj == null) { return; }
            List<IDrawingGenerator> generatorList = generators.Select(g => g.Value).ToList();
            // An empty generator list would produce nothing to draw, so the solve stops before
            // building view settings.
            if (generatorList.Count == 0) { return; }
            ViewSettings viewSettings = new ViewSettings(viewPlane.ToStudioPlane());

            // The result is nullable; it is passed to the output as is, so a failed drawing still
            // yields a goo carrying the drawing plane.
            STUDIO.Core.Drawings.Drawing? drawing = STUDIO.Core.Drawings.Drawing.Create(obj, generatorList, viewSettings);
            DA.SetData(0, new STUDIO.GH.Drawings.GH_Drawing(drawing, drawingPlane));
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("4b21fe1c-c89f-4c2a-b196-4c0e1b7fcfe5");
    }
}

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace STUDIO.GH.Drawing
{
    /// <summary>
    ///     A class for creating our custom drawing parameter
    /// </summary>
    public class RhinoDrawing_Param : GH_Param<GH_RhinoDrawing>, IGH_PreviewObject
    {
        /// <summary>
        /// This is always true, so the parameter always takes part in preview.
        /// </summary>
        public bool IsPreviewCapable { get; } = true;

        /// <summary>
        ///     Sets the name, nickname, description, category and subcategory variables
        /// </summary>
        public RhinoDrawing_Param() : base("Drawing", "D", "RenraNex Drawing", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <summary>
        /// The quarternary setting places the parameter in the fourth group of the subcategory's
        /// toolbar.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }

        /// <summary>
        ///     Adds the unique component Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("5da3755a-8315-46fc-8a96-1f8f44fd06c2");

        public bool Hidden { get; set; }
        /// <summary>
        /// This is never assigned, so it stays at the default BoundingBox value.
        /// </summary>
        public BoundingBox ClippingBox { get; }

        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {            
            // This uses the standard parameter preview, which draws each contained item that
            // implements preview.
            this.Preview_DrawMeshes(args);
        }

        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            this.Preview_DrawWires(args);
        }

        protected override Bitmap Icon => null;
    }
}

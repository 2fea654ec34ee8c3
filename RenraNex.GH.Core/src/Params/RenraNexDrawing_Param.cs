/*
 * Item-access parameter for drawing goo that adds viewport preview. It derives straight from
 * GH_Param rather than RenraNexObjectGHPersistentParam, so it keeps no persistent data and its
 * menus are not changed. The clipping box is recomputed from the current data on every read, and
 * both draw calls defer to Grasshopper's preview helpers, which draw whatever preview-capable
 * items the parameter holds.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params.Base;
using RenraNex.Projects;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using RenraNex.Structures;
using System;
using System.Drawing;
using System.Text.Json;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a GH Param for a Renranex Drawing.
    /// </summary>
    public class RenraNexDrawing_Param : GH_Param<Drawing_GH>, IGH_PreviewObject
    {
        /// <inheritdoc/>
        public bool IsPreviewCapable { get; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenraNexDrawing_Param"/> class.
        /// </summary>
        public RenraNexDrawing_Param() : base("Drawing", "D", "RenraNex Drawing", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("8c858c6c-f043-4fa5-9f17-edd18e46d5cb");

        /// <inheritdoc/>
        public bool Hidden { get; set; }

        /// <inheritdoc/>
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();

        /// <inheritdoc/>
        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            // The viewport calls this for the shaded pass, and the helper walks all of the stored
            // data.
            Preview_DrawMeshes(args);
        }

        /// <inheritdoc/>
        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Wire pass, which the viewport calls separately from the shaded one.
            Preview_DrawWires(args);
        }

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}

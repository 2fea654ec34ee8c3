/*
 * Structure parameter that stores structure goo and previews it in the viewport. Through
 * RenraNexObjectGHPersistentParam it answers every Rhino referencing prompt with cancel, and it
 * hides the prompt and collection menu items while AllowReference stays false, which is its
 * default. Both the drawing calls and the clipping box are handed to Grasshopper's preview
 * helpers, so what appears comes from how the stored structure goo draws itself.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.GH.Params.Base;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using RenraNex.Structures;
using System;
using System.Drawing;
using System.Text.Json;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a Grasshopper parameter for structures.
    /// </summary>
    public class Structure_Param : RenraNexObjectGHPersistentParam<GH_Structure>, IGH_PreviewObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Structure_Param"/> class.
        /// </summary>
        public Structure_Param() : base("Structure", "S", $"{nameof(RenraNex)} Structure", "RenraNex", "00_Params")
        {
        }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("608f3eb1-968f-460f-bc2b-d7c5dee7d1df");

        /// <inheritdoc/>
        public bool Hidden { get; set; }

        /// <inheritdoc/>
        public bool IsPreviewCapable => true;

        /// <inheritdoc/>
        public BoundingBox ClippingBox => Preview_ComputeClippingBox();

        /// <inheritdoc/>
        public void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            // Shaded pass for every stored structure; the wire pass below is a separate call.
            Preview_DrawMeshes(args);
        }

        /// <inheritdoc/>
        public void DrawViewportWires(IGH_PreviewArgs args)
        {
            Preview_DrawWires(args);
        }

        /// <inheritdoc/>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}

/*
 * Declares Grasshopper parameters for drawing generators: DrawingGenerator_Param carries untyped
 * GH_DrawingGenerator goo, and DrawingGenerator_Param<T> carries GH_DrawingGenerator<T> and names
 * itself after T. Both share the nickname DG, item access, the RenraNex 00_Params subcategory,
 * quarternary exposure and the red icon.
 */
using System;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using STUDIO.Core.Drawings;
using STUDIO.Core.Geometry.Layout;
using STUDIO.RhinoCommon.Converters;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params.Utilities;
using RH = Rhino;


namespace RenraNex.GH.Core.Params
{
    public class DrawingGenerator_Param : GH_Param<GH_DrawingGenerator>
    {
        public DrawingGenerator_Param() : base("DrawingGenerator", "DG", "Drawing Generator", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public override Guid ComponentGuid => new Guid("ed70cc89-0ff1-412a-baf2-fdc66048428b");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }

    /// <summary>
    /// Closing the generic over a type, such as DrawingGenerator_Param&lt;string&gt;, gives a
    /// parameter titled "DrawingGenerator&lt;String&gt;" that holds
    /// GH_DrawingGenerator&lt;string&gt; goo.
    /// </summary>
    public class DrawingGenerator_Param<T> : GH_Param<GH_DrawingGenerator<T>>
    {
        public DrawingGenerator_Param() : base($"DrawingGenerator<{typeof(T).Name}>", "DG", 
            $"Drawing Generator for {typeof(T).Name}", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public override Guid ComponentGuid => new Guid("e3162c82-d5d9-41b6-bcb5-920932150018");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}

/*
 * Grasshopper parameter that carries drawing generators for one type T, each wrapped as
 * GH_DrawingGenerator<T> and read as a single item.
 */
using System;

using Grasshopper.Kernel;

namespace STUDIO.GH.Params
{
    public class DrawingGenerator_Param<T>: GH_Param<GH_DrawingGenerator<T>>
    {
        public DrawingGenerator_Param()
        : base
        (
            $"DrawingGenerator<{typeof(T).Name}>",
            "DG",
            $"Drawing Generator for {typeof(T).Name}",
            "RenraNex",
            "00_Params",
            GH_ParamAccess.item
        )
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// This GUID literal is the same for every T.
        /// </summary>
        public override Guid ComponentGuid => new Guid("e3162c82-d5d9-41b6-bcb5-920932150018");

        protected override System.Drawing.Bitmap Icon => null;
    }
}

/*
 * Supplies the goo behind DrawingGenerator_Param: GH_DrawingGenerator wraps an IDrawingGenerator
 * and GH_DrawingGenerator<T> wraps an IDrawingGenerator<T>. Validity, casting and duplication come
 * from the interface goo base classes, and these sealed types only add display names and factory
 * overrides.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Drawings;
using STUDIO.Core.Geometry.Layout;
using STUDIO.Core.Properties.DataStructures;
using STUDIO.Core.Properties.Tables;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params.Utilities;
using RH = Rhino;


namespace RenraNex.GH.Core.Params
{
    public sealed class GH_DrawingGenerator : GH_InterfaceGooBase<IDrawingGenerator>
    {
        public override string TypeName => "Drawing Generator";
        public override string TypeDescription => "STUDIO Drawing Generator";

        public GH_DrawingGenerator() { }
        public GH_DrawingGenerator(IDrawingGenerator value) { Value = value; }

        protected override GH_InterfaceGooBase<IDrawingGenerator> Create(IDrawingGenerator value)
        {
            return new GH_DrawingGenerator(value);
        }
    }

    public sealed class GH_DrawingGenerator<T> : GH_GenericInterfaceGooBaseIn<IDrawingGenerator, T, IDrawingGenerator<T>>
    {
        /// <summary>
        /// For T = string the type shows as "Drawing Generator&lt;String&gt;".
        /// </summary>
        public override string TypeName => $"Drawing Generator<{typeof(T).Name}>";
        public override string TypeDescription => $"Drawing Generator for {typeof(T).Name}";

        public GH_DrawingGenerator() { }
        public GH_DrawingGenerator(IDrawingGenerator<T> value) { Value = value; }

        protected override GH_GenericInterfaceGooBaseIn<IDrawingGenerator, T, IDrawingGenerator<T>> Create(IDrawingGenerator<T> value)
        {
            return new GH_DrawingGenerator<T>(value);
        }

        /// <summary>
        /// Returns the non-generic wrapper for an untyped generator, the counterpart of Create for
        /// IDrawingGenerator&lt;T&gt; values.
        /// </summary>
        protected override GH_InterfaceGooBase<IDrawingGenerator> CreateNonGeneric(IDrawingGenerator value)
        {
            return new GH_DrawingGenerator(value);
        }
    }
}

/*
 * Typed Grasshopper goo for drawing generators of one type T, and the item type of
 * DrawingGenerator_Param<T>. Like GH_Change<T>, it gives the interface base both the untyped
 * IDrawingGenerator and the typed IDrawingGenerator<T>. The two factories give the base either a
 * new typed wrapper or an untyped GH_DrawingGenerator.
 */
using STUDIO.Core.Drawings;
using STUDIO.GH.Params.Base;

namespace STUDIO.GH.Params
{
    public sealed class GH_DrawingGenerator<T>: GH_GenericInterfaceGooBaseIn<IDrawingGenerator, T, IDrawingGenerator<T>>
    {
        #region Properties
        public override string TypeName => $"Drawing Generator<{typeof(T).Name}>";

        public override string TypeDescription => $"Drawing Generator for {typeof(T).Name}";

        #endregion

        #region Constructors

        public GH_DrawingGenerator() : base()
        {
        }

        public GH_DrawingGenerator(IDrawingGenerator<T> value) : base(value)
        {
        }

        #endregion

        protected override GH_GenericInterfaceGooBaseIn<IDrawingGenerator, T, IDrawingGenerator<T>> Create(IDrawingGenerator<T> value)
        {
            return new GH_DrawingGenerator<T>(value);
        }

        protected override GH_InterfaceGooBase<IDrawingGenerator> CreateNonGeneric(IDrawingGenerator value)
        {
            return new GH_DrawingGenerator(value);
        }
    }

}

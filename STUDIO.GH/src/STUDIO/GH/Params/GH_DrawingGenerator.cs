/*
 * Untyped Grasshopper goo for any IDrawingGenerator. It is the wrapper that
 * GH_DrawingGenerator<T>.CreateNonGeneric builds.
 */
using STUDIO.Core.Drawings;
using STUDIO.GH.Params.Base;

namespace STUDIO.GH.Params
{
    public sealed class GH_DrawingGenerator: GH_InterfaceGooBase<IDrawingGenerator>
    {
        #region Properties
        public override string TypeName => "Drawing Generator";

        public override string TypeDescription => "STUDIO Drawing Generator";

        #endregion

        #region Constructors

        public GH_DrawingGenerator() : base()
        {
        }

        public GH_DrawingGenerator(IDrawingGenerator value) : base(value)
        {
        }

        #endregion

        /// <summary>
        /// Factory the interface base uses to build further wrappers of this exact type.
        /// </summary>
        protected override GH_InterfaceGooBase<IDrawingGenerator> Create(IDrawingGenerator value)
        {
            return new GH_DrawingGenerator(value);
        }
    }

}

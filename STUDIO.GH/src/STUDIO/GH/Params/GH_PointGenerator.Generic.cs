/*
 * Typed Grasshopper goo for point generators of one type T, built on the same generic interface
 * base as the drawing-generator and change wrappers. The base is given the untyped
 * IPointGenerator, T and the typed IPointGenerator<T>. Create wraps a typed value in a new
 * GH_PointGenerator<T>, and CreateNonGeneric wraps an untyped one in GH_PointGenerator.
 */
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Params.Base;

namespace STUDIO.GH.Params
{
    public sealed class GH_PointGenerator<T>: GH_GenericInterfaceGooBaseIn<IPointGenerator, T, IPointGenerator<T>>
    {
        #region Properties
        public override string TypeName => $"Point Generator<{typeof(T).Name}>";

        public override string TypeDescription => $"Point Generator for {typeof(T).Name}";

        #endregion

        #region Constructors

        public GH_PointGenerator() : base()
        {
        }

        public GH_PointGenerator(IPointGenerator<T> value) : base(value)
        {
        }

        #endregion

        protected override GH_GenericInterfaceGooBaseIn<IPointGenerator, T, IPointGenerator<T>> Create(IPointGenerator<T> value)
        {
            return new GH_PointGenerator<T>(value);
        }

        protected override GH_InterfaceGooBase<IPointGenerator> CreateNonGeneric(IPointGenerator value)
        {
            return new GH_PointGenerator(value);
        }
    }

}

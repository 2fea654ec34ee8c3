/*
 * Untyped Grasshopper goo for any IPointGenerator. It is the wrapper that
 * GH_PointGenerator<T>.CreateNonGeneric returns.
 */
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.GH.Params.Base;

namespace STUDIO.GH.Params
{
    public sealed class GH_PointGenerator: GH_InterfaceGooBase<IPointGenerator>
    {
        #region Properties
        public override string TypeName => "Point Generator";

        public override string TypeDescription => "STUDIO Point Generator";

        #endregion

        #region Constructors

        public GH_PointGenerator() : base()
        {
        }

        public GH_PointGenerator(IPointGenerator value) : base(value)
        {
        }

        #endregion

        /// <summary>
        /// Factory the interface base uses for new wrappers, keeping the concrete type
        /// GH_PointGenerator.
        /// </summary>
        protected override GH_InterfaceGooBase<IPointGenerator> Create(IPointGenerator value)
        {
            return new GH_PointGenerator(value);
        }
    }

}

/*
 * Grasshopper goo wrappers for STUDIO point generators. One class holds the non-generic
 * IPointGenerator; the other holds an IPointGenerator<T> and can also produce the non-generic
 * wrapper. Each overrides the factory methods of its base class so that the base can create new
 * wrappers of the matching concrete type.
 */
using STUDIO.Core.Drawings.Generators.Points;

using RenraNex.GH.Core.Params.Utilities;

namespace RenraNex.GH.Core.Params
{
    public sealed class GH_PointGenerator : GH_InterfaceGooBase<IPointGenerator>
    {
        public override string TypeName => "Point Generator";

        public override string TypeDescription => "STUDIO Point Generator";

        public GH_PointGenerator() { }

        public GH_PointGenerator(IPointGenerator value)
        {
            Value = value;
        }

        protected override GH_InterfaceGooBase<IPointGenerator> Create(IPointGenerator value) =>
            new GH_PointGenerator(value);
    }

    public sealed class GH_PointGenerator<T> : GH_GenericInterfaceGooBaseIn<IPointGenerator, T, IPointGenerator<T>>
    {
        /// <summary>
        /// Uses the runtime type's short name. For T = Point3d this gives "Point
        /// Generator&lt;Point3d&gt;", and a generic T such as List&lt;int&gt; shows as "List`1".
        /// </summary>
        public override string TypeName => $"Point Generator<{typeof(T).Name}>";

        public override string TypeDescription => $"Point Generator for {typeof(T).Name}";

        public GH_PointGenerator() { }

        public GH_PointGenerator(IPointGenerator<T> value)
        {
            Value = value;

        }

        protected override GH_GenericInterfaceGooBaseIn<IPointGenerator, T, IPointGenerator<T>> Create(IPointGenerator<T> value) =>
            new GH_PointGenerator<T>(value);

        /// <summary>
        /// Lets the generic wrapper hand its value on as the non-generic GH_PointGenerator.
        /// </summary>
        protected override GH_InterfaceGooBase<IPointGenerator> CreateNonGeneric(IPointGenerator value) =>
            new GH_PointGenerator(value);
    }
}

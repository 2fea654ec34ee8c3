// Ray generators: place rays (in plane-local 2-D) on a subdivision, face, half-edge or any bounded 2-D object.
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.Discriminated;

namespace STUDIO.Core.Geometry.Rays.Generators
{
    [JsonConverter(typeof(DiscriminatedConverter<IRayGenerator>))]
    public interface IRayGenerator
    {
        void Scale(double factor);
    }

    /// <summary>
    /// Makes rays for an item of type T. Contravariant: a generator for IBoundable2d serves faces and
    /// PSubs, and one for object serves every item type.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverterFactory))]
    public interface IRayGenerator<in T> : IRayGenerator
    {
        IEnumerable<Ray2d> GetRays(T item, RayGenContext context);
    }

    /// <summary>What a generator may need besides the item: the 3-D plane the 2-D geometry lives in.</summary>
    public class RayGenContext
    {
        public Plane Plane { get; set; }
        public RayGenContext() { }
        public RayGenContext(Plane plane) { Plane = plane; }
    }

    /// <summary>Base of generators; it makes no rays and has nothing to scale unless a subclass says otherwise.</summary>
    public abstract class RayGenerator<T> : IRayGenerator<T>
    {
        public virtual IEnumerable<Ray2d> GetRays(T item, RayGenContext context) => Enumerable.Empty<Ray2d>();
        public virtual void Scale(double factor) { }
    }

    internal static class GeneratorDispatch
    {
        /// <summary>Rays of any generator for an item, through whichever IRayGenerator&lt;X&gt; it implements that accepts the item.</summary>
        public static IEnumerable<Ray2d> GetRays(IRayGenerator generator, object item, RayGenContext context)
        {
            if (generator is IRayGenerator<object> any) return any.GetRays(item, context);
            foreach (var iface in generator.GetType().GetInterfaces())
            {
                if (!iface.IsGenericType || iface.GetGenericTypeDefinition() != typeof(IRayGenerator<>)) continue;
                var t = iface.GetGenericArguments()[0];
                if (item == null || t.IsInstanceOfType(item))
                    return (IEnumerable<Ray2d>)iface.GetMethod(nameof(IRayGenerator<object>.GetRays)).Invoke(generator, new[] { item, context });
            }
            return Enumerable.Empty<Ray2d>();
        }
    }
}

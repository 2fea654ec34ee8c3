// Drawing generators turn an object and a view into drawing elements. The non-generic
// IDrawingGenerator is a marker (Grasshopper wrappers hold it); DrawingGenerators finds the typed
// interface behind it at run time.
using System.Reflection;

namespace STUDIO.Core.Drawings
{
    public interface IDrawingGenerator
    {
    }

    public interface IDrawingGenerator<in T> : IDrawingGenerator
    {
        IEnumerable<IDrawingElement> Generate(T item, ViewSettings view);
    }

    public abstract class DrawingGenerator<T> : IDrawingGenerator<T>
    {
        public abstract IEnumerable<IDrawingElement> Generate(T item, ViewSettings view);
    }

    // Run-time helpers for untyped generators.
    internal static class DrawingGenerators
    {
        // The T of every IDrawingGenerator<T> (or other generic marker interface) the object implements.
        public static List<Type> GetSubjectTypes(object generator, Type openInterface) =>
            generator.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == openInterface)
                .Select(i => i.GetGenericArguments()[0])
                .ToList();

        // The one subject type of a generator; throws when it implements none.
        public static Type GetSubjectType(object generator, Type openInterface)
        {
            var types = GetSubjectTypes(generator, openInterface);
            if (types.Count == 0)
                throw new ArgumentException($"{generator.GetType().Name} does not implement {openInterface.Name}.");
            return types[0];
        }

        // A subject type every generator accepts (the most derived of their subject types).
        public static Type GetCommonSubjectType(IEnumerable<object> generators, Type openInterface)
        {
            var list = generators.ToList();
            if (list.Count == 0)
                throw new ArgumentException("At least one generator is needed.");
            var valid = list.SelectMany(g => GetSubjectTypes(g, openInterface)).Distinct()
                .Where(t => list.All(openInterface.MakeGenericType(t).IsInstanceOfType))
                .ToList();
            if (valid.Count == 0)
                throw new ArgumentException("The generators do not share a subject type.");
            return valid.FirstOrDefault(t => valid.All(o => o.IsAssignableFrom(t))) ?? valid[0];
        }

        // Generates with an untyped generator when the item fits one of its subject types.
        public static IEnumerable<IDrawingElement> Generate(IDrawingGenerator generator, object item, ViewSettings view)
        {
            foreach (var type in GetSubjectTypes(generator, typeof(IDrawingGenerator<>)))
            {
                if (item != null && !type.IsInstanceOfType(item))
                    continue;
                var method = typeof(IDrawingGenerator<>).MakeGenericType(type).GetMethod(nameof(IDrawingGenerator<object>.Generate));
                try
                {
                    return (IEnumerable<IDrawingElement>)method.Invoke(generator, new[] { item, view }) ?? Enumerable.Empty<IDrawingElement>();
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            }
            return Enumerable.Empty<IDrawingElement>();
        }
    }
}

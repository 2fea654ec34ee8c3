// Builds closed generic objects at run time from untyped inputs (e.g. values from Grasshopper).
using System.Collections;
using System.Reflection;

namespace STUDIO.Core.Reflection
{
    public static class GenericFactory
    {
        /// <summary>
        /// The type arguments T for which the item is an openType&lt;T&gt; by its own declaration
        /// (its class or one of its interfaces/base classes closes openType).
        /// </summary>
        public static IEnumerable<Type> GetDeclaredTypeArguments(object item, Type openType)
        {
            if (item == null) yield break;
            var type = item.GetType();
            var closed = openType.IsInterface
                ? type.GetInterfaces()
                : BaseTypes(type);
            foreach (var t in closed)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == openType)
                    yield return t.GetGenericArguments()[0];
        }

        /// <summary>
        /// Infers T for openType&lt;T&gt; from the items. Candidates are the type arguments the items
        /// declare; among those that every item is assignable to (through variance) the most derived
        /// is taken, otherwise the most derived candidate overall.
        /// </summary>
        public static Type FindMostDerivedInputType(IEnumerable<object> items, Type openType)
        {
            var list = items.Where(i => i != null).ToList();
            var candidates = list.SelectMany(i => GetDeclaredTypeArguments(i, openType)).Distinct().ToList();
            if (candidates.Count == 0)
                throw new ArgumentException($"None of the items implements {openType.Name}.", nameof(items));

            var fitAll = candidates
                .Where(t => list.All(i => openType.MakeGenericType(t).IsInstanceOfType(i)))
                .ToList();
            return MostDerived(fitAll.Count > 0 ? fitAll : candidates);
        }

        /// <summary>
        /// A List&lt;openType&lt;inputType&gt;&gt; holding the items that are assignable to
        /// openType&lt;inputType&gt;, in input order.
        /// </summary>
        public static IList GetAssignableList(IEnumerable<object> items, Type openType, Type inputType)
        {
            var closed = openType.MakeGenericType(inputType);
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(closed));
            foreach (var item in items)
                if (closed.IsInstanceOfType(item))
                    list.Add(item);
            return list;
        }

        /// <summary>
        /// Closes openGeneric over typeArgs and calls the constructor taking ctorParamTypes.
        /// If there is none, a constructor with the same number of parameters is used whose
        /// parameters accept the arguments, a sequence argument being copied into an array parameter.
        /// </summary>
        public static object NewClosed(Type openGeneric, Type[] typeArgs, Type[] ctorParamTypes, params object[] args)
        {
            var closed = openGeneric.MakeGenericType(typeArgs);
            var ctor = closed.GetConstructor(ctorParamTypes);
            if (ctor != null)
                return ctor.Invoke(args);

            foreach (var candidate in closed.GetConstructors())
            {
                var parameters = candidate.GetParameters();
                if (parameters.Length != args.Length) continue;
                var adapted = new object[args.Length];
                var ok = true;
                for (int i = 0; i < args.Length && ok; i++)
                    ok = TryAdapt(args[i], parameters[i].ParameterType, out adapted[i]);
                if (ok) return candidate.Invoke(adapted);
            }

            throw new MissingMethodException(
                $"{closed.Name} has no constructor for ({string.Join(", ", ctorParamTypes.Select(t => t.Name))}).");
        }

        private static bool TryAdapt(object arg, Type parameterType, out object adapted)
        {
            adapted = arg;
            if (arg == null) return !parameterType.IsValueType;
            if (parameterType.IsInstanceOfType(arg)) return true;
            if (parameterType.IsArray && arg is IEnumerable sequence)
            {
                var element = parameterType.GetElementType();
                var items = sequence.Cast<object>().ToList();
                if (!items.All(x => x == null || element.IsInstanceOfType(x))) return false;
                var array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                adapted = array;
                return true;
            }
            return false;
        }

        private static Type MostDerived(List<Type> types)
        {
            var best = types[0];
            foreach (var t in types.Skip(1))
                if (best.IsAssignableFrom(t))
                    best = t;
            return best;
        }

        private static IEnumerable<Type> BaseTypes(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
                yield return t;
        }
    }
}

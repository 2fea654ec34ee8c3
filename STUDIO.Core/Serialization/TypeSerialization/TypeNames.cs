// Type <-> name without assembly versions: "Ns.Type", generics as "Ns.Gen`1<Ns.Arg>", arrays as "Ns.Type[]".
// Names resolve against the loaded assemblies, so types of plug-ins loaded later are found too.
using System.Collections.Concurrent;
using System.Reflection;

namespace STUDIO.Core.Serialization.TypeSerialization
{
    public static class TypeNames
    {
        /// <summary>
        /// Holds only successful lookups, keyed by trimmed name; failures are not stored, so a name
        /// can resolve later once its assembly is loaded.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Type> _cache = new ConcurrentDictionary<string, Type>();

        public static string GetName(Type type)
        {
            if (type.IsArray) return GetName(type.GetElementType()) + "[]";
            // A constructed generic is written as its definition plus recursively named arguments,
            // e.g. List<int> gives "System.Collections.Generic.List`1<System.Int32>", with no
            // assembly information.
            if (type.IsGenericType && !type.IsGenericTypeDefinition)
                return type.GetGenericTypeDefinition().FullName + "<" + string.Join(",", type.GetGenericArguments().Select(GetName)) + ">";
            // Falls back to Name when FullName is null, as it is for generic type parameters.
            return type.FullName ?? type.Name;
        }

        /// <summary>The loaded type with this name (as written by GetName, a full name or an assembly-qualified name), or null.</summary>
        public static Type Resolve(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            name = name.Trim();
            if (_cache.TryGetValue(name, out var cached)) return cached;
            var type = ResolveCore(name);
            if (type != null) _cache[name] = type;
            return type;
        }

        private static Type ResolveCore(string name)
        {
            // Array suffixes are peeled one at a time, so "Ns.T[][]" first resolves "Ns.T[]" and
            // then makes an array of it.
            if (name.EndsWith("[]")) return Resolve(name.Substring(0, name.Length - 2))?.MakeArrayType();
            int lt = name.IndexOf('<');
            // A '<' at position 0 or a missing trailing '>' sends the name down the plain-name
            // path.
            if (lt > 0 && name.EndsWith(">"))
            {
                var def = FindByFullName(name.Substring(0, lt));
                var args = SplitTopLevel(name.Substring(lt + 1, name.Length - lt - 2)).Select(Resolve).ToArray();
                // Null results when the definition or any argument is not found or the argument
                // count differs; constraint violations in MakeGenericType throw ArgumentException
                // and also give null.
                if (def == null || args.Any(a => a == null) || def.GetGenericArguments().Length != args.Length) return null;
                try { return def.MakeGenericType(args); } catch (ArgumentException) { return null; }
            }
            // Type.GetType covers assembly-qualified names and any name not found by full name in
            // the loaded assemblies.
            return FindByFullName(name) ?? Type.GetType(name, false);
        }

        private static Type FindByFullName(string fullName)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = null;
                // An assembly whose GetType throws is skipped; the first assembly in domain order
                // that defines the name wins.
                try { t = asm.GetType(fullName, false); } catch (Exception) { }
                if (t != null) return t;
            }
            return null;
        }

        private static List<string> SplitTopLevel(string s)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                // Angle-bracket depth keeps commas inside nested arguments from splitting, e.g.
                // "A`2<B,C>,D" gives "A`2<B,C>" and "D".
                if (s[i] == '<') depth++;
                else if (s[i] == '>') depth--;
                else if (s[i] == ',' && depth == 0) { parts.Add(s.Substring(start, i - start)); start = i + 1; }
            }
            parts.Add(s.Substring(start));
            return parts;
        }

        /// <summary>All types of the loaded assemblies that could be loaded.</summary>
        internal static IEnumerable<Type> LoadableTypes(Assembly asm)
        {
            // If only some types fail to load, the ones that did load are still returned.
            try { return asm.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
            catch (Exception) { return Array.Empty<Type>(); }
        }
    }
}

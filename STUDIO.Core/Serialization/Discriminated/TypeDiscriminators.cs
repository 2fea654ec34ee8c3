// Registry of JSON type discriminators: the string discriminators of [JsonDerivedType] attributes
// (self-referencing ones on concrete classes and ones on bases) and [JsonTypeAlias] aliases, gathered
// from every loaded assembly; type names (TypeNames) always resolve too.
using System.Reflection;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.TypeSerialization;

namespace STUDIO.Core.Serialization.Discriminated
{
    public static class TypeDiscriminators
    {
        private static readonly object _lock = new object();
        private static readonly HashSet<Assembly> _scanned = new HashSet<Assembly>();
        /// <summary>
        /// One name can map to several concrete types, kept in scan order; Resolve takes the first
        /// one that is assignable to the requested base type.
        /// </summary>
        private static readonly Dictionary<string, List<Type>> _byName = new Dictionary<string, List<Type>>();
        /// <summary>
        /// Caches the discriminator chosen per type, filled lazily and never cleared, so each
        /// type's attributes are read once.
        /// </summary>
        private static readonly Dictionary<Type, string> _written = new Dictionary<Type, string>();

        /// <summary>The discriminator written for the type: its preferred alias, else its own [JsonDerivedType] string, else its type name.</summary>
        public static string GetDiscriminator(Type type)
        {
            lock (_lock)
            {
                if (_written.TryGetValue(type, out var d)) return d;
                var aliases = type.GetCustomAttributes<JsonTypeAliasAttribute>(false).ToList();
                // Only attributes declared on the type itself count, and a [JsonDerivedType] is
                // used only when it names the type itself, so a base class listing its subclasses
                // does not change what the base writes.
                d = aliases.FirstOrDefault(a => a.Preferred)?.Alias
                    ?? type.GetCustomAttributes<JsonDerivedTypeAttribute>(false)
                        .Where(a => a.DerivedType == type).Select(a => a.TypeDiscriminator as string).FirstOrDefault(s => s != null)
                    ?? TypeNames.GetName(type);
                _written[type] = d;
                return d;
            }
        }

        /// <summary>The concrete type assignable to baseType that the discriminator names, or null.</summary>
        public static Type Resolve(string discriminator, Type baseType)
        {
            if (string.IsNullOrEmpty(discriminator)) return null;
            lock (_lock)
            {
                ScanNewAssemblies();
                // Registered names are tried before type names, so an alias equal to another
                // type's full name wins when both types are assignable to baseType.
                if (_byName.TryGetValue(discriminator, out var types))
                {
                    var match = types.FirstOrDefault(baseType.IsAssignableFrom);
                    if (match != null) return match;
                }
            }
            // This runs outside the lock; TypeNames keeps its own concurrent cache.
            var byName = TypeNames.Resolve(discriminator);
            return byName != null && baseType.IsAssignableFrom(byName) ? byName : null;
        }

        private static void ScanNewAssemblies()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                // The domain's assembly list is re-read on every Resolve, so assemblies loaded
                // later are scanned then; each assembly is scanned at most once, and dynamic ones
                // are marked as seen but skipped.
                if (!_scanned.Add(asm) || asm.IsDynamic) continue;
                foreach (var t in TypeNames.LoadableTypes(asm))
                {
                    IEnumerable<JsonDerivedTypeAttribute> derived;
                    IEnumerable<JsonTypeAliasAttribute> aliases;
                    // Reading attributes can throw, for example when an attribute's type fails to
                    // load; such a type is skipped and the scan continues.
                    try
                    {
                        derived = t.GetCustomAttributes<JsonDerivedTypeAttribute>(false).ToList();
                        aliases = t.GetCustomAttributes<JsonTypeAliasAttribute>(false).ToList();
                    }
                    catch (Exception) { continue; }
                    foreach (var a in derived)
                        if (a.TypeDiscriminator is string s) Register(s, a.DerivedType);
                    foreach (var a in aliases) Register(a.Alias, t);
                }
            }
        }

        private static void Register(string name, Type type)
        {
            // Abstract, interface and open generic types are never registered, so a name only ever
            // resolves to a closed concrete type.
            if (name == null || type == null || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return;
            if (!_byName.TryGetValue(name, out var list)) _byName[name] = list = new List<Type>();
            if (!list.Contains(type)) list.Add(type);
        }
    }
}

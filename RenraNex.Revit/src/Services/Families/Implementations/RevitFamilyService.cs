/*
 * Provides Revit family types for configured families. GetDefaultSymbol takes a FamilyKey and
 * returns the first type of the registered family. GetFamilyType takes a domain object and finds
 * its registration by runtime type. It returns the type named by the registration's factory,
 * duplicating and filling a new one when none exists. Both paths load families through
 * GetOrLoadFamily, and results are cached per Document as element ids; an id that no longer yields
 * the expected element is dropped and looked up again.
 */
using Autodesk.Revit.DB;
using Microsoft.Extensions.Options;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Revit.Transactions;
using RenraNex.Revit.Services.Families.Abstractions;
using RenraNex.Revit.Services.Families.Registrations;
using RenraNex.Revit.Services.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenraNex.Revit.Services.Families.Implementations
{
    internal class RevitFamilyService : IRevitFamilyService
    {
        private readonly IOptions<RevitFamilyOptions> _options;
        private readonly IFamilyFileResolver _resolver;
        /// <summary>
        /// There is one cache per Document instance, created on first use in GetCache.
        /// </summary>
        private readonly Dictionary<Document, RevitFamilyCache> _caches = new();

        public RevitFamilyService(
            IOptions<RevitFamilyOptions> options,
            IFamilyFileResolver resolver)
        {
            _options  = options;
            _resolver = resolver;
        }

        public FamilySymbol GetDefaultSymbol(IActionContext context, FamilyKey key)
        {
            var cache = GetCache(context.Document);

            // A cached id that no longer resolves to a FamilySymbol, for example after the type
            // was deleted, is removed, and the lookup falls through to the registration.
            if (cache.Symbols.TryGetValue(key, out var cachedId))
            {
                if (context.Document.GetElement(cachedId) is FamilySymbol hit)
                    return EnsureActivated(context, hit);
                cache.Symbols.Remove(key);
            }

            // Registrations are matched by reference, so the caller must pass the same FamilyKey
            // object that was registered.
            var reg = _options.Value.Families.FirstOrDefault(r => ReferenceEquals(r.Key, key));
            if (reg == null) return null;

            var family = GetOrLoadFamily(context, reg.FileName);
            if (family == null) return null;

            var symbol = GetDefaultSymbol(context.Document, family);
            if (symbol != null) cache.Symbols[key] = symbol.Id;
            return symbol;
        }

        public FamilySymbol GetFamilyType<TDomain>(IActionContext context, TDomain domain)
            where TDomain : Identifiable
        {
            // Registrations must match both the exact runtime type and the static TDomain. A
            // subclass of a registered ConcreteType therefore finds nothing, and null is returned.
            var concreteType = domain.GetType();
            var reg = _options.Value.TypeFamilies
                .OfType<FamilyTypeRegistration<TDomain>>()
                .FirstOrDefault(r => r.ConcreteType == concreteType);

            if (reg is null) return null;

            return ResolveTypeSymbol(context, domain, reg);
        }

        private FamilySymbol ResolveTypeSymbol<TDomain>(
            IActionContext context,
            TDomain domain,
            FamilyTypeRegistration<TDomain> reg)
            where TDomain : Identifiable
        {
            // Typed symbols are cached by domain Id alone, so two domain objects that share an Id
            // share one symbol.
            var domainId = domain.Id;
            var cache = GetCache(context.Document);

            if (cache.TypeSymbols.TryGetValue(domainId, out var cachedId)) {
                if (context.Document.GetElement(cachedId) is FamilySymbol hit)
                    return EnsureActivated(context, hit);
                cache.TypeSymbols.Remove(domainId);
            }

            var family = GetOrLoadFamily(context, reg.FileName);
            if (family == null) return null;

            var symbol = GetOrLoadSymbol(context, family, domain, reg.Factory);

            // Only non-null results are cached, so a failed lookup is retried on the next call.
            if (symbol != null) cache.TypeSymbols[domainId] = symbol.Id;
            return symbol;
        }

        private Family GetOrLoadFamily(IActionContext context, string fileName)
        {
            var cache = GetCache(context.Document);
            if (cache.Families.TryGetValue(fileName, out var cachedId))
            {
                if (context.Document.GetElement(cachedId) is Family hit)
                    return hit;
                cache.Families.Remove(fileName);
            }

            var path = _resolver.Resolve(fileName);
            if (path == null) return null;

            // A family already in the document with the same name as the file is reused instead of
            // loaded again.
            var family = FindFamily(context.Document, path);

            if (family == null) {
                family = context.RunAndCommit(ctx => LoadFamily(ctx, path));
            }

            if (family != null) cache.Families[fileName] = family.Id;
            return family;
        }

        private static Family LoadFamily(IActionContext context, string filePath)
        {
            if (!File.Exists(filePath))
                return null;

            context.Document.LoadFamily(
                filePath,
                PreserveExistingFamilyLoadOptions.Instance,
                out var family);

            // When Revit returns no family through the out parameter, the family is looked up by
            // name instead.
            return family ?? FindFamily(context.Document, filePath);
        }

        private RevitFamilyCache GetCache(Document document)
        {
            if (!_caches.TryGetValue(document, out var cache))
            {
                cache = new RevitFamilyCache();
                _caches[document] = cache;
            }

            return cache;
        }

        private static Family FindFamily(Document document, string filePath)
        {
            // The family name is the file name without its extension, compared case-insensitively.
            // For example, a path ending in Stud.rfa matches a family named stud.
            var familyName = Path.GetFileNameWithoutExtension(filePath);
            if (string.IsNullOrWhiteSpace(familyName))
                return null;

            return new FilteredElementCollector(document)
                .OfClass(typeof(Family))
                .Cast<Family>()
                .FirstOrDefault(f => string.Equals(f.Name, familyName, StringComparison.OrdinalIgnoreCase));
        }


        private static FamilySymbol GetOrLoadSymbol<TDomain>(
            IActionContext context,
            Family family,
            TDomain domain,
            IFamilyTypeFactory<TDomain> factory)
        {
            // Look for an existing symbol with the target type name
            var targetName = factory.GetTypeName(domain);
            // Existing types are matched by exact, case-sensitive name against the factory's type
            // name.
            var existing = family.GetFamilySymbolIds()
                .Select(id => context.Document.GetElement(id) as FamilySymbol)
                .FirstOrDefault(s => s?.Name == targetName);

            if (existing is not null)
                return EnsureActivated(context, existing);

            // Not found — duplicate the default type and apply parameters
            var defaultSymbol = GetDefaultSymbol(context.Document, family);
            if (defaultSymbol is null) return null;

            var newSymbol = defaultSymbol.Duplicate(targetName) as FamilySymbol;
            if (newSymbol is null) return null;

            ApplyParameters(newSymbol, factory.GetParameters(domain));
            return EnsureActivated(context, newSymbol);
        }

        private static void ApplyParameters(
            FamilySymbol symbol,
            IEnumerable<RevitParameterAssignment> assignments)
        {
            foreach (var assignment in assignments)
            {
                // Missing or read-only parameters are skipped. A value of any other type, such as
                // a bool, throws partway through the loop, leaving the earlier parameters already
                // set.
                var param = symbol.LookupParameter(assignment.ParameterName);
                if (param is null || param.IsReadOnly) continue;

                switch (assignment.Value)
                {
                    case double d:
                        param.Set(d);
                        break;
                    case int i:
                        param.Set(i);
                        break;
                    case string s:
                        param.Set(s);
                        break;
                    case ElementId id:
                        param.Set(id);
                        break;
                    default:
                        throw new ArgumentException(
                            $"Unsupported parameter type {assignment.Value.GetType().Name} " +
                            $"for parameter '{assignment.ParameterName}'");
                }
            }
        }

        private static FamilySymbol GetDefaultSymbol(Document doc, Family family)
        {
            // Returns the first type in the order GetFamilySymbolIds yields, or null when the
            // family has no types.
            return family.GetFamilySymbolIds()
                .Select(id => doc.GetElement(id) as FamilySymbol)
                .FirstOrDefault()!;
        }

        /// <summary>
        /// Activates an inactive symbol in its own committed transaction before returning it.
        /// </summary>
        private static FamilySymbol EnsureActivated(IActionContext context, FamilySymbol symbol)
        {
            if (symbol.IsActive)
                return symbol;

            context.RunAndCommit(_ => symbol.Activate());

            return symbol;
        }
    }
}

/*
 * Finds a family file by searching each configured folder and its subfolders in order, returning
 * the first match or null.
 */
using Autodesk.Revit.DB;
using Microsoft.Extensions.Options;
using RenraNex.Revit.Services.Families.Abstractions;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenraNex.Revit.Services.Families.Implementations
{
    public class FamilyFileResolver : IFamilyFileResolver
    {
        private readonly IOptions<RevitFamilyOptions> _options;
        private readonly Dictionary<string, string> _cache = [];

        public FamilyFileResolver(IOptions<RevitFamilyOptions> options)
        {
            _options = options;
        }

        public string Resolve(string fileName)
        {
            // Only hits are cached, so a missing file is searched for again on every call.
            if (_cache.TryGetValue(fileName, out var cached))
                return cached;

            foreach (var path in _options.Value.SearchPaths)
            {
                // The file name is used as the search pattern, so wildcards in it also match. A
                // folder that does not exist makes EnumerateFiles throw.
                var match = Directory
                    .EnumerateFiles(path, fileName, SearchOption.AllDirectories)
                    .FirstOrDefault();

                if (match != null) {
                    _cache[fileName] = match;
                    return match;
                }
            }

            return null; // caller decides how to handle missing family
        }
    }
}

/*
 * Holds per-document lookups from a registration key, a family file name and a domain Id to
 * element ids. RevitFamilyService checks these ids against the document before reusing them.
 */
using Autodesk.Revit.DB;
using RenraNex.Revit.Services.Families.Registrations;
using System;
using System.Collections.Generic;

namespace RenraNex.Revit.Services.Families.Implementations
{
    internal sealed class RevitFamilyCache
    {
        public Dictionary<FamilyKey, ElementId> Symbols { get; } = [];
        public Dictionary<string, ElementId> Families { get; } = [];
        public Dictionary<Guid, ElementId> TypeSymbols { get; } = [];
    }
}

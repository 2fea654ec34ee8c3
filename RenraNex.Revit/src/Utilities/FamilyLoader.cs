using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;

namespace RenraNex.Revit.Utilities
{
    /// <summary>
    /// Utility class for loading and managing Revit families shipped alongside the plugin assembly.
    /// </summary>
    /// <remarks>
    /// Families are stored in the Families folder of the assembly location and loaded on demand.
    /// </remarks>
    internal static class FamilyLoader
    {
        /// <summary>
        /// Returns the family already in the document by exact name, otherwise loads it from the
        /// plugin's Families folder; returns null when neither exists.
        /// </summary>
        public static Family LoadFamily(string familyName, Document doc)
        {
            Family? family = new FilteredElementCollector(doc)
                .OfClass(typeof(Family))
                .FirstOrDefault(e => e.Name.Equals(familyName)) as Family;

            // The file name must already carry its extension, since this path is also used as the
            // lookup name for the document search.
            string familyPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Families", familyName);

            // Loading only when the family is absent avoids reloading a family the document
            // already holds.
            if (File.Exists(familyPath) && family == null)
            {
                doc.LoadFamily(familyPath, out family);
            }

            return family;
        }

        /// <summary>
        /// Looks up by the bare family name and falls back to loading "&lt;name&gt;.rfa", so
        /// callers pass the name without extension.
        /// </summary>
        public static Family GetFamily(string familyName, Document doc)
        {
            Family? family = new FilteredElementCollector(doc)
                .OfClass(typeof(Family))
                .FirstOrDefault(e => e.Name.Equals(familyName)) as Family;
            if (family == null)
            {
                family = LoadFamily(familyName + ".rfa", doc);
            }

            return family;
        }

        public static FamilySymbol GetFamilySymbol(string familyName, Document doc)
        {
            Family? family = GetFamily(familyName, doc);

            // Takes the first type of the family as the base to duplicate; the family must define
            // at least one type.
            var id = family.GetFamilySymbolIds().First();
            return doc.GetElement(id) as FamilySymbol;
        }
    }
}

/*
 * Answers Revit's prompts when a loaded family already exists in the document: it declines to
 * reload it and does not overwrite parameter values. One shared, stateless Instance serves every
 * load.
 */
using Autodesk.Revit.DB;

namespace RenraNex.Revit.Services.Families.Implementations
{
    internal sealed class PreserveExistingFamilyLoadOptions : IFamilyLoadOptions
    {
        public static PreserveExistingFamilyLoadOptions Instance { get; } = new();

        public bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
        {
            overwriteParameterValues = false;
            return false;
        }

        public bool OnSharedFamilyFound(
            Family sharedFamily,
            bool familyInUse,
            out FamilySource source,
            out bool overwriteParameterValues)
        {
            source = FamilySource.Family;
            overwriteParameterValues = false;
            return false;
        }
    }
}

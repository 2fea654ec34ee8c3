/*
 * Returns Revit family types either for a registered FamilyKey or for a domain object through its
 * family type registration, loading the family when needed.
 */
using Autodesk.Revit.DB;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Revit.Transactions;
using RenraNex.Members;
using RenraNex.Revit.Services.Families.Registrations;

namespace RenraNex.Revit.Services.Families.Abstractions
{
    public interface IRevitFamilyService
    {
        FamilySymbol GetDefaultSymbol(
            IActionContext context, 
            FamilyKey key);
        FamilySymbol GetFamilyType<TDomain>(
            IActionContext context, 
            TDomain domain) where TDomain : Identifiable;
    }
}

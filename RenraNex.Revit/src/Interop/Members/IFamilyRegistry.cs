/*
 * Declares two contracts that turn a member type into a Revit family type, given an action context
 * for the document.
 */
using Autodesk.Revit.DB;
using RenraNex.Members;
using STUDIO.Revit.Transactions;

namespace RenraNex.Revit.Interop.Members
{
    public interface IMemberTypeFamilyGenerator
    {
        Autodesk.Revit.DB.FamilySymbol Generate(IMemberType membertype, IActionContext context);
    }

    public interface IFamilyRegistry
    {
        FamilySymbol GetFamilySymbol(IMemberType memberType, IActionContext context);
    }
}

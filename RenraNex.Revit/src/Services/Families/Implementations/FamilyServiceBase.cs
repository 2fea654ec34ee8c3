/*
 * Returns the given family symbol, first activating it in a committed transaction through
 * RunAndCommit when it is not yet active.
 */
using Autodesk.Revit.DB;
using STUDIO.Revit.Transactions;


namespace RenraNex.Revit.Services.Families.Implementations
{
    internal abstract class FamilyServiceBase
    {
        protected static FamilySymbol EnsureActivated(IActionContext context, FamilySymbol symbol)
        {
            if (symbol.IsActive)
                return symbol;

            context.RunAndCommit(_ => symbol.Activate());

            return symbol;
        }
    }
}

/*
 * Gets the Revit family type for an HSS member type and creates it on first request. Execute
 * returns any loaded family type whose SF_MemberType_Id equals the member type's Id. Otherwise it
 * duplicates the first type of SF_HSSMember, which is loaded from the Families folder beside the
 * assembly if absent, and names the copy Name_Id. It then activates the copy and copies thickness,
 * width and height onto it.
 */
using Autodesk.Revit.DB;
using RenraNex.Members;
using RenraNex.Revit.Utilities;
using RenraNex.Systems.HSS.MemberTypes;
using STUDIO.Revit.Transactions;
using System.Linq;

namespace RenraNex.Revit.Interop.Members
{
    internal class HssFamilyGenerator : RevitAction<FamilySymbol>
    {
        private IMemberType _memberType;

        public override string Name => "Generate Stud Family Symbol";

        public HssFamilyGenerator(IMemberType memberType)

        {
            _memberType = memberType;
        }

        public override FamilySymbol Execute(IActionContext context)
        {
            if (_memberType is not HssMemberType hssType)
            {
                throw new System.ArgumentException("Member type must be a StudType", nameof(_memberType));
            }

            var doc = context.Document;

            var loadedSymbols = new FilteredElementCollector(doc)
               .OfClass(typeof(FamilySymbol))
               .ToElements()
                .Cast<FamilySymbol>();

            var filteredSymbol = loadedSymbols
                .Where(s => s.LookupParameter("SF_MemberType_Id")?.AsString() == _memberType.Id.ToString())
                .FirstOrDefault();

            if (filteredSymbol != null)
            {
                return filteredSymbol;
            }

            FamilySymbol newSymbol = FamilyLoader.GetFamilySymbol("SF_HSSMember", doc).Duplicate(_memberType.Name.ToString() + "_" + _memberType.Id.ToString()) as FamilySymbol;

            // An inactive type cannot be used to place instances, and Regenerate brings the model
            // up to date after activation.
            if (!newSymbol.IsActive)
            {
                newSymbol.Activate();
                doc.Regenerate();
            }

            // Writing the id lets the next call find this type in the search above instead of
            // duplicating it again.
            newSymbol.LookupParameter("SF_MemberType_Id").Set(_memberType.Id.ToString());
            newSymbol.LookupParameter("SF_MaterialThickness").Set(hssType.MaterialThickness);
            newSymbol.LookupParameter("SF_Width").Set(hssType.Width);
            newSymbol.LookupParameter("SF_Height").Set(hssType.Height);

            return newSymbol;
        }
    }
}

/*
 * Returns the Revit family type for a CRC member type, reusing one already in the document or
 * creating it. Execute first searches every loaded family type for an SF_MemberType_Id that
 * matches the member type's Id. Only when none matches does it duplicate the first type of the
 * SF_CRCMember family, activate it, and write the id, thickness, width and height onto it.
 */
using Autodesk.Revit.DB;
using RenraNex.Members;
using RenraNex.Revit.Utilities;
using RenraNex.Systems.CRC.MemberTypes;
using STUDIO.Revit.Transactions;
using System.Linq;

namespace RenraNex.Revit.Interop.Members
{
    internal class CrcFamilyGenerator : RevitAction<FamilySymbol>
    {
        private IMemberType _memberType;

        public override string Name => "Generate Stud Family Symbol";

        public CrcFamilyGenerator(IMemberType memberType)

        {
            _memberType = memberType;
        }

        public override FamilySymbol Execute(IActionContext context)
        {
            // Only CrcMemberType carries the dimensions written below, so any other type, or null,
            // throws.
            if (_memberType is not CrcMemberType crcType)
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

            FamilySymbol newSymbol = FamilyLoader.GetFamilySymbol("SF_CRCMember", doc).Duplicate(_memberType.Name.ToString() + "_" + _memberType.Id.ToString()) as FamilySymbol;

            if (!newSymbol.IsActive)
            {
                newSymbol.Activate();
                doc.Regenerate();
            }

            newSymbol.LookupParameter("SF_MemberType_Id").Set(_memberType.Id.ToString());
            newSymbol.LookupParameter("SF_MaterialThickness").Set(crcType.MaterialThickness);
            newSymbol.LookupParameter("SF_Width").Set(crcType.Width);
            newSymbol.LookupParameter("SF_Height").Set(crcType.Height);

            return newSymbol;
        }
    }
}

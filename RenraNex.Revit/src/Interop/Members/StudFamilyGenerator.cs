/*
 * Finds or creates the Revit family type for a stud member type. Execute reuses any loaded family
 * type whose SF_MemberType_Id matches the member type's Id. Otherwise it duplicates the first type
 * of SF_StudMember as Name_Id, activates it, and writes the id, the section, the section
 * visibility flags and the dimensions.
 */
using Autodesk.Revit.DB;
using RenraNex.Members;
using RenraNex.Revit.Utilities;
using RenraNex.Stud.MemberTypes;
using STUDIO.Revit.Transactions;
using System.Linq;

namespace RenraNex.Revit.Interop.Members
{
    public class StudFamilyGenerator : RevitAction<FamilySymbol>
    {
        private IMemberType _memberType;

        public override string Name => "Generate Stud Family Symbol";

        public StudFamilyGenerator(IMemberType memberType)

        {
            _memberType = memberType;
        }

        public override FamilySymbol Execute(IActionContext context)
        {
            if (_memberType is not StudMemberType studType)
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

            // Joining Name and Id with an underscore gives member types that share a name but
            // differ in Id distinct type names.
            FamilySymbol newSymbol = FamilyLoader.GetFamilySymbol("SF_StudMember", doc).Duplicate(_memberType.Name.ToString() + "_" + _memberType.Id.ToString()) as FamilySymbol;

            if(!newSymbol.IsActive)
            {
                newSymbol.Activate();
                doc.Regenerate();
            }

            // Storing the id lets a later call return this type from the search above rather than
            // duplicating it. Each parameter named here must exist in the family, because
            // LookupParameter returns null for an unknown name.
            newSymbol.LookupParameter("SF_MemberType_Id").Set(_memberType.Id.ToString());
            newSymbol.LookupParameter("SF_Section").Set(studType.Section.ToString());
            // The duplicate inherits the template type's flags, so all three are cleared before
            // one is set. For Section U, SF_U_Visible ends at 1 and the other two at 0. A section
            // other than C, U or R leaves all three at 0.
            newSymbol.LookupParameter("SF_C_Visible").Set(0);
            newSymbol.LookupParameter("SF_U_Visible").Set(0);
            newSymbol.LookupParameter("SF_R_Visible").Set(0);

            if (studType.Section == StudSection.C)
            {
                newSymbol.LookupParameter("SF_C_Visible").Set(1);
            }
            else if (studType.Section == StudSection.U)
            {
                newSymbol.LookupParameter("SF_U_Visible").Set(1);
            }
            else if (studType.Section == StudSection.R)
            {
                newSymbol.LookupParameter("SF_R_Visible").Set(1);
            }

            newSymbol.LookupParameter("SF_MaterialThickness").Set(studType.MaterialThickness);
            newSymbol.LookupParameter("SF_Width").Set(studType.Width);
            newSymbol.LookupParameter("SF_Height").Set(studType.Height);
            newSymbol.LookupParameter("SF_LipLength").Set(studType.LipWidth);

            return newSymbol;
        }
    }
}

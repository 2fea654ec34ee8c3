// Stand-in for the Revit API (Revit is not available here): structural framing enums and join rules.
using System;

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural = 0, Beam = 1, Brace = 2 }
    public enum ZJustification { Top = 0, Center = 1, Origin = 2, Bottom = 3 }
    public enum YJustification { Left = 0, Center = 1, Origin = 2, Right = 3 }

    public static class StructuralFramingUtils
    {
        public static void DisallowJoinAtEnd(FamilyInstance familyInstance, int end)
        {
            bool old = familyInstance.JoinAllowed[CheckEnd(end)];
            familyInstance.Document.Modify(() => familyInstance.JoinAllowed[end] = old);
            familyInstance.JoinAllowed[end] = false;
        }

        private static int CheckEnd(int end) =>
            end == 0 || end == 1 ? end : throw new ArgumentOutOfRangeException(nameof(end), "End must be 0 or 1.");
    }
}

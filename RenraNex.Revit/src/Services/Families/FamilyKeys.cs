/*
 * Shared FamilyKey instances; Label3d is registered against SF_Label3D.rfa.
 */
using RenraNex.Revit.Services.Families.Registrations;

namespace RenraNex.Revit.Services.Families;

public static class FamilyKeys
{
    public static readonly FamilyKey Label3d = new FamilyKey("Label3d");
}

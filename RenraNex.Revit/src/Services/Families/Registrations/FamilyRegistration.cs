namespace RenraNex.Revit.Services.Families.Registrations;

/// <summary>
/// Registration for standalone families that don't represent domain types.
/// </summary>
public sealed class FamilyRegistration : FamilyRegistrationBase
{
    /// <summary>
    /// A key identifies a standalone family, since it has no domain type to be looked up by.
    /// </summary>
    public FamilyKey Key { get; }
    
    public FamilyRegistration(FamilyKey key, string fileName) : base(fileName)
    {
        Key = key;
    }
}

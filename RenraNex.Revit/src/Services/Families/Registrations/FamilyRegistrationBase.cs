namespace RenraNex.Revit.Services.Families.Registrations;

/// <summary>
/// Base abstraction for all family registrations.
/// </summary>
public abstract class FamilyRegistrationBase
{
    /// <summary>
    /// This holds the family file name only, as in "SF_Label3D.rfa", and not a full path.
    /// </summary>
    public string FileName { get; }

    protected FamilyRegistrationBase(string fileName)
    {
        FileName = fileName;
    }
}

/*
 * Wraps a key string; the internal constructor keeps creation inside this assembly.
 */
namespace RenraNex.Revit.Services.Families.Registrations;

public sealed class FamilyKey
{
    public string Key { get; }
    
    internal FamilyKey(string key)
    {
        Key = key;
    }
    
    public override string ToString() => Key;
}

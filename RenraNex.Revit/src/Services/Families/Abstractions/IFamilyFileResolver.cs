/*
 * Maps a family file name to a path on disk.
 */
namespace RenraNex.Revit.Services.Families.Abstractions
{
    public interface IFamilyFileResolver
    {
        string Resolve(string fileName);
    }
}

/*
 * Lists the sources of an asset, where Null is the zero default value.
 */
namespace RenraNex.Projects
{
    public enum AssetSource
    {
        Null,
        Local,
        Project
    }
}

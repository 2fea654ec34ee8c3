/*
 * Lists the scopes an asset can belong to, with Local as the zero default.
 */
namespace RenraNex.Projects
{
    public enum AssetClass
    {
        Local,
        User,
        Organization,
        Global
    }
}

/*
 * Lists the kinds of origin for an operation, with User as the zero default.
 */
namespace RenraNex.Operations
{
    public enum OperationSource
    {
        User,
        Member,
        Connection,
        Assembly,
        Marker
    }
}

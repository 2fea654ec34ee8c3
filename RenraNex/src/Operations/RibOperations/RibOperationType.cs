namespace RenraNex.Operations.RibOperations
{
    /// <summary> Represents the three types of rib operations.
    /// </summary>
    public enum RibOperationType
    {
        /// <summary>
        /// The explicit values fix each member's number in stored data.
        /// </summary>
        Subtraction = 0,
        Addition = 1,
        Etch = 2,
    }
}

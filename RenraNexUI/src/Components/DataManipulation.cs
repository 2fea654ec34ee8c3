namespace RenraNexUI.Components
{
    /// <summary>
    ///     Category Type Definitions
    /// </summary>
    public enum CategoryType
    {
        /// <summary>
        ///     Machine Types Category
        /// </summary>
        MachineTypes,

        /// <summary>
        ///     Member Types Category
        /// </summary>
        MemberTypes,

        /// <summary>
        ///     Connection Types Category
        /// </summary>
        ConnectionTypes,
    }

    /// <summary>
    ///     Context Menu Definitions
    /// </summary>
    public enum ContextMenuCommandType
    {
        /// <summary>
        ///     Edit Command
        /// </summary>
        Edit,

        /// <summary>
        ///     Clone Command
        /// </summary>
        Clone,

        /// <summary>
        ///     Delete Command
        /// </summary>
        Delete,
    }
}

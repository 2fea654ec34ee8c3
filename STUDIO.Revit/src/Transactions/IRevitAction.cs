namespace STUDIO.Revit.Transactions {
    /// <summary>
    /// Interface for a Revit action that can be executed without returning a value.
    /// </summary>
    /// <remarks>
    /// This may be used to execute a transaction without returning a value.
    /// </remarks>
    public interface IRevitAction {
        /// <summary>
        /// The name of the action.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Executes the action within the given action context.
        /// </summary>
        /// <param name="context">The action context.</param>
        void Execute(IActionContext context);
    }

    /// <summary>
    /// Interface for a Revit action that can be executed.
    /// </summary>
    /// <typeparam name="TResult">The type of the result returned by the action.</typeparam>
    /// <remarks>
    /// This may be used to execute a transaction that returns a value.
    /// </remarks>
    public interface IRevitAction<out TResult> {
        /// <summary>
        /// The name of the action.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Executes the action within the given action context.
        /// </summary>
        /// <param name="context">The action context.</param>
        /// <returns>The result of the action.</returns>
        TResult Execute(IActionContext context);
    }
}

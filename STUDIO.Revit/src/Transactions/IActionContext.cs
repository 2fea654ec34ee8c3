namespace STUDIO.Revit.Transactions {
    using Autodesk.Revit.DB;

    /// <summary>
    /// Interface for the action context that provides methods to interact with the Revit document.
    /// </summary>
    public interface IActionContext {
        /// <summary>
        /// Gets the Revit document associated with the action context.
        /// </summary>
        Document Document { get; }

        /// <summary>
        /// Runs the specified Revit action.
        /// </summary>
        /// <param name="action">The Revit action to run.</param>
        void Run(IRevitAction action);

        /// <summary>
        /// Runs the specified Revit action and returns the result.
        /// </summary>
        /// <typeparam name="TResult">The type of the result returned by the action.</typeparam>
        /// <param name="action">The Revit action to run.</param>
        /// <returns>The result of the action.</returns>
        TResult Run<TResult>(IRevitAction<TResult> action);

        /// <summary>
        /// Runs the specified Revit action with changes saved to the document.
        /// </summary>
        /// <param name="action">The Revit action to run.</param>
        void RunAndCommit(IRevitAction action);

        /// <summary>
        /// Runs the specified Revit action with changes saved to the document.
        /// </summary>
        /// <param name="action">The Revit action to run.</param>
        void RunAndCommit(System.Action<IActionContext> action);

        /// <summary>
        /// Runs the specified Revit action with changes saved to the document and returns the result.
        /// </summary>
        /// <typeparam name="TResult">The type of the result returned by the action.</typeparam>
        /// <param name="action">The Revit action to run.</param>
        /// <returns>The result of the action.</returns>
        TResult RunAndCommit<TResult>(IRevitAction<TResult> action);

        /// <summary>
        /// Runs the specified Revit action with changes saved to the document and returns the result.
        /// </summary>
        /// <typeparam name="TResult">The type of the result returned by the action.</typeparam>
        /// <param name="function">The Revit action to run.</param>
        /// <returns>The result of the action.</returns>
        TResult RunAndCommit<TResult>(System.Func<IActionContext, TResult> function);

        /// <summary>
        /// Peeks at the result of the specified Revit action without modifying the document.
        /// </summary>
        /// <typeparam name="TResult">The type of the result returned by the action.</typeparam>
        /// <param name="action">The Revit action to peek.</param>
        /// <returns>The result of the action.</returns>
        TResult Peek<TResult>(IRevitAction<TResult> action);

        /// <summary>
        /// Tries to run the specified Revit action.
        /// </summary>
        /// <param name="action">The Revit action to run.</param>
        /// <returns>True if the action was successfully run, otherwise false.</returns>
        bool TryRun(IRevitAction action);

        /// <summary>
        /// Tries to run the specified Revit action and returns the result.
        /// </summary>
        /// <typeparam name="TResult">The type of the result returned by the action.</typeparam>
        /// <param name="action">The Revit action to run.</param>
        /// <param name="result">The result of the action.</param>
        /// <returns>True if the action was successfully run, otherwise false.</returns>
        bool TryRun<TResult>(IRevitAction<TResult> action, out TResult result);
    }
}

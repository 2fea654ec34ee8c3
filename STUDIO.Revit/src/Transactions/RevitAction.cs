using Autodesk.Revit.DB;

namespace STUDIO.Revit.Transactions
{
    /// <summary>
    /// Void Revit operation. Subclass to package a write operation that
    /// runs inside a shared TransactionSession.
    /// </summary>
    public abstract class RevitAction : IRevitAction
    {
        /// <summary>
        /// Name identifies the action. Execute runs inside an already modifiable document and must
        /// not open a Transaction itself.
        /// </summary>
        public abstract string Name { get; }
        public abstract void Execute(IActionContext context);
    }

    /// <summary>
    /// Revit operation that returns a value. TResult is fixed on the subclass.
    /// </summary>
    public abstract class RevitAction<TResult> : IRevitAction<TResult>
    {
        public abstract string Name { get; }
        /// <summary>
        /// Any exception thrown here propagates, or makes TryRun return false.
        /// </summary>
        public abstract TResult Execute(IActionContext context);
    }
}

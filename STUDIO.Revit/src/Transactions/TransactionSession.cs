/*
 * Groups Revit writes into one transaction that is opened only when the first action runs and is
 * finished on Dispose, so a using block around several calls forms one undo step. Each run method
 * first calls EnsureModifiable, which either uses a transaction the caller already has open or
 * starts the owned one named at construction. RunAndCommit, Peek and TryRun add a SubTransaction
 * around a single step so that step can be kept or discarded on its own.
 */
using System;
using Autodesk.Revit.DB;

namespace STUDIO.Revit.Transactions
{
    /// <summary>
    /// Lazy, reusable Revit transaction wrapper. Open with a transaction name,
    /// run any number of actions, commit on dispose unless Rollback was called.
    /// If the doc is already modifiable (you started a transaction yourself),
    /// the session attaches to that one and leaves it for the caller to commit.
    /// </summary>
    public sealed class TransactionSession : IActionContext, IDisposable
    {
        private readonly Document _doc;
        private readonly string _name;
        /// <summary>
        /// Stays null while the session rides on a caller's transaction, so Dispose never commits
        /// or rolls back a transaction it did not create.
        /// </summary>
        private Transaction _ownedTransaction;
        private bool _rolledBack;

        public Document Document { get { return _doc; } }

        public TransactionSession(Document doc, string name)
        {
            _doc = doc;
            _name = name;
        }

        public void Run(IRevitAction action)
        {
            EnsureModifiable();
            action.Execute(this);
        }

        public TResult Run<TResult>(IRevitAction<TResult> action)
        {
            EnsureModifiable();
            return action.Execute(this);
        }

        // Per-step sub-transaction. Use these inside loops where one bad item
        // shouldn't roll back the whole batch — failures only revert the
        // current step.

        public void RunAndCommit(IRevitAction action)
        {
            EnsureModifiable();
            // If the action throws, control leaves the using block without reaching Commit, so the
            // exception propagates and this step's changes are not committed.
            using (var sub = new SubTransaction(_doc))
            {
                sub.Start();
                action.Execute(this);
                sub.Commit();
            }
        }

        public void RunAndCommit(Action<IActionContext> action)
        {
            EnsureModifiable();
            using (var sub = new SubTransaction(_doc))
            {
                sub.Start();
                action(this);
                sub.Commit();
            }
        }

        public TResult RunAndCommit<TResult>(IRevitAction<TResult> action)
        {
            EnsureModifiable();
            using (var sub = new SubTransaction(_doc))
            {
                sub.Start();
                TResult result = action.Execute(this);
                sub.Commit();
                return result;
            }
        }

        public TResult RunAndCommit<TResult>(Func<IActionContext, TResult> action)
        {
            EnsureModifiable();
            using (var sub = new SubTransaction(_doc))
            {
                sub.Start();
                TResult result = action(this);
                sub.Commit();
                return result;
            }
        }

        /// <summary>
        /// Runs the action and then rolls back its sub-transaction, so the caller gets the computed
        /// value while the document keeps none of the action's changes.
        /// </summary>
        public TResult Peek<TResult>(IRevitAction<TResult> action)
        {
            EnsureModifiable();
            using (var sub = new SubTransaction(_doc))
            {
                sub.Start();
                TResult result = action.Execute(this);
                sub.RollBack();
                return result;
            }
        }

        public bool TryRun(IRevitAction action)
        {
            EnsureModifiable();
            using (var sub = new SubTransaction(_doc))
            {
                sub.Start();
                // Any exception is swallowed: the step is rolled back and false is returned, so a
                // loop can skip a bad item and keep the rest of the outer transaction.
                try { action.Execute(this); sub.Commit(); return true; }
                catch { sub.RollBack(); return false; }
            }
        }

        public bool TryRun<TResult>(IRevitAction<TResult> action, out TResult result)
        {
            EnsureModifiable();
            using (var sub = new SubTransaction(_doc))
            {
                sub.Start();
                try { result = action.Execute(this); sub.Commit(); return true; }
                catch { sub.RollBack(); result = default(TResult); return false; }
            }
        }

        public void Rollback()
        {
            // Only marks the session; nothing is undone until Dispose, and the flag does nothing
            // when the session attached to a caller's transaction.
            _rolledBack = true;
        }

        private void EnsureModifiable()
        {
            if (_doc.IsModifiable) return;
            // Created on first use, so a session that never runs an action never opens a
            // transaction.
            if (_ownedTransaction == null) _ownedTransaction = new Transaction(_doc, _name);
            if (_ownedTransaction.GetStatus() != TransactionStatus.Started)
                _ownedTransaction.Start();
        }

        public void Dispose()
        {
            // Only an owned transaction that is still started is finished here; with the rollback
            // flag set, the work from every run call is discarded together.
            if (_ownedTransaction != null && _ownedTransaction.GetStatus() == TransactionStatus.Started)
            {
                if (_rolledBack) _ownedTransaction.RollBack();
                else _ownedTransaction.Commit();
            }
            _ownedTransaction?.Dispose();
            _ownedTransaction = null;
        }
    }
}

// Stand-in for the Revit API (Revit is not available here): transaction and sub-transaction status rules over the document's change journal.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed }

    /// <summary>
    /// One transaction at a time per document. Start opens it (the document becomes modifiable), Commit keeps the
    /// changes, RollBack or disposing while started undoes them. A finished transaction object can be started again.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly Document _doc;
        private string _name;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private FailureHandlingOptions _failureOptions = new FailureHandlingOptions();

        public Transaction(Document document, string name) { _doc = document ?? throw new ArgumentNullException(nameof(document)); _name = name; }

        public TransactionStatus GetStatus() => _status;

        public TransactionStatus Start()
        {
            if (_status == TransactionStatus.Started) throw new InvalidOperationException("The transaction has already been started.");
            if (string.IsNullOrEmpty(_name)) throw new InvalidOperationException("The transaction has no name.");
            if (_doc.OpenTransaction != null) throw new InvalidOperationException("Another transaction is already open on the document.");
            _doc.ClearJournal();
            _doc.OpenTransaction = this;
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            EnsureStartedWithoutSubs();
            // No Revit failures are raised here (joins and geometry are not checked), so the preprocessor
            // stays unused.
            _doc.ClearJournal();
            _doc.OpenTransaction = null;
            return _status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            EnsureStartedWithoutSubs();
            _doc.UndoTo(0);
            _doc.OpenTransaction = null;
            return _status = TransactionStatus.RolledBack;
        }

        private void EnsureStartedWithoutSubs()
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The transaction has not been started.");
            if (_doc.OpenSubTransactions.Count > 0) throw new InvalidOperationException("A sub-transaction is still open.");
        }

        public FailureHandlingOptions GetFailureHandlingOptions() => _failureOptions.Copy();
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _failureOptions = options.Copy();

        /// <summary>A transaction disposed while started is rolled back, with any sub-transactions still open.</summary>
        public void Dispose()
        {
            if (_status != TransactionStatus.Started) return;
            for (int i = _doc.OpenSubTransactions.Count - 1; i >= 0; i--) _doc.OpenSubTransactions[i].RollBack();
            RollBack();
        }
    }

    /// <summary>
    /// A step inside an open transaction. Sub-transactions nest; only the innermost may end. RollBack undoes
    /// the step's changes only; Commit keeps them in the enclosing transaction.
    /// </summary>
    public class SubTransaction : IDisposable
    {
        private readonly Document _doc;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        private int _mark;

        public SubTransaction(Document document) { _doc = document ?? throw new ArgumentNullException(nameof(document)); }

        public TransactionStatus Start()
        {
            if (_status == TransactionStatus.Started) throw new InvalidOperationException("The sub-transaction has already been started.");
            if (!_doc.IsModifiable) throw new InvalidOperationException("A sub-transaction can only be started inside an open transaction.");
            _mark = _doc.JournalMark;
            _doc.OpenSubTransactions.Add(this);
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            EnsureInnermost();
            _doc.OpenSubTransactions.RemoveAt(_doc.OpenSubTransactions.Count - 1);
            return _status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            EnsureInnermost();
            _doc.UndoTo(_mark);
            _doc.OpenSubTransactions.RemoveAt(_doc.OpenSubTransactions.Count - 1);
            return _status = TransactionStatus.RolledBack;
        }

        private void EnsureInnermost()
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The sub-transaction has not been started.");
            if (_doc.OpenSubTransactions[_doc.OpenSubTransactions.Count - 1] != this)
                throw new InvalidOperationException("An inner sub-transaction is still open.");
        }

        /// <summary>A sub-transaction disposed while started is rolled back.</summary>
        public void Dispose()
        {
            if (_status == TransactionStatus.Started) RollBack();
        }
    }

    public class FailureHandlingOptions
    {
        private IFailuresPreprocessor _preprocessor;

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { _preprocessor = preprocessor; return this; }
        internal FailureHandlingOptions Copy() => new FailureHandlingOptions { _preprocessor = _preprocessor };
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public enum FailureProcessingResult { Continue, ProceedWithCommit }
    public enum FailureSeverity { None, Warning, Error }

    /// <summary>The failures posted during a transaction, as handed to a preprocessor.</summary>
    public class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> _messages;

        public IList<FailureMessageAccessor> GetFailureMessages() => _messages.ToArray();

        public void DeleteWarning(FailureMessageAccessor message)
        {
            if (message.GetSeverity() != FailureSeverity.Warning) throw new ArgumentException("Only warnings can be deleted.");
            _messages.Remove(message);
        }

        /// <summary>Applies the failure's default resolution, which removes it.</summary>
        public void ResolveFailure(FailureMessageAccessor message)
        {
            if (!message.HasResolutions()) throw new ArgumentException("The failure has no resolution.");
            _messages.Remove(message);
        }
    }

    public class FailureMessageAccessor
    {
        private readonly FailureSeverity _severity;
        private readonly bool _hasResolutions;

        public FailureSeverity GetSeverity() => _severity;
        public bool HasResolutions() => _hasResolutions;
    }
}

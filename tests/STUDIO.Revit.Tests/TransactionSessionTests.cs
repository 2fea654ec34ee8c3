/*
 * Tests TransactionSession on a new document that starts with one level. A session opens its
 * transaction only when an action runs and commits it on dispose. RunAndCommit, Peek and TryRun
 * each act as a step that is kept or reverted on its own. Rollback undoes the whole session, and a
 * session started inside a caller's transaction leaves that transaction open. AddLevel returns the
 * level it makes; Fail makes a level and then throws, so the level count shows whether a step was
 * reverted.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using STUDIO.Revit.Transactions;
using Xunit;

namespace STUDIO.Revit.Tests
{
    public class TransactionSessionTests
    {
        /// <summary>
        /// The Level returned by Execute is the value that Run, Peek and TryRun hand back to the
        /// test.
        /// </summary>
        private sealed class AddLevel : RevitAction<Level>
        {
            private readonly double _elevation;
            public AddLevel(double elevation) { _elevation = elevation; }
            public override string Name => "Add Level";
            public override Level Execute(IActionContext context) => Level.Create(context.Document, _elevation);
        }

        /// <summary>
        /// The level at 99 is created before the throw, so a reverted step shows as that level
        /// being absent.
        /// </summary>
        private sealed class Fail : RevitAction
        {
            public override string Name => "Fail";
            public override void Execute(IActionContext context)
            {
                Level.Create(context.Document, 99);
                throw new InvalidOperationException("step failed");
            }
        }

        private static int Levels(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(Level)).Count();

        [Fact]
        public void OpensItsTransactionOnlyWhenAnActionRuns_AndCommitsOnDispose()
        {
            var doc = new Document();
            Level level;
            using (var session = new TransactionSession(doc, "Add levels"))
            {
                // The transaction has not started yet, because no action has run.
                Assert.False(doc.IsModifiable);
                level = session.Run(new AddLevel(10));
                Assert.True(doc.IsModifiable);
            }

            Assert.False(doc.IsModifiable);
            Assert.Same(level, doc.GetElement(level.Id));
            // Two levels: the one the document starts with plus the level at 10.
            Assert.Equal(2, Levels(doc));
        }

        [Fact]
        public void SessionThatRanNothing_LeavesTheDocumentAlone()
        {
            var doc = new Document();
            // Disposing a session that ran nothing neither starts nor commits anything, and the
            // count stays at 1.
            new TransactionSession(doc, "Nothing").Dispose();
            Assert.False(doc.IsModifiable);
            Assert.Equal(1, Levels(doc));
        }

        [Fact]
        public void SubTransactionSteps_CommitKeeps_PeekReverts_FailedTryRunRevertsOnlyItsStep()
        {
            var doc = new Document();
            using (var session = new TransactionSession(doc, "Steps"))
            {
                var kept = session.RunAndCommit(new AddLevel(10));
                session.RunAndCommit(ctx => { Level.Create(ctx.Document, 20); });

                // Peek still returns the level object, even though its element is gone from the
                // document afterwards.
                var peeked = session.Peek(new AddLevel(30));
                Assert.Equal(30, peeked.Elevation);
                Assert.Null(doc.GetElement(peeked.Id));

                // TryRun reports the failure with false instead of throwing, and the level Fail
                // created at 99 is gone afterwards.
                Assert.False(session.TryRun(new Fail()));
                Assert.True(session.TryRun(new AddLevel(40), out var added));
                Assert.Equal(40, added.Elevation);
                Assert.Same(kept, doc.GetElement(kept.Id));
            }

            var elevations = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().Select(l => l.Elevation).ToList();
            // The peeked 30 and the failed 99 are absent; the level at 0 is the one the document
            // started with.
            Assert.Equal(new[] { 0.0, 10, 20, 40 }, elevations);
        }

        [Fact]
        public void FailingRunAndCommit_ThrowsAndRevertsOnlyThatStep()
        {
            var doc = new Document();
            using (var session = new TransactionSession(doc, "Steps"))
            {
                session.Run(new AddLevel(10));
                // RunAndCommit rethrows, but only its own step is reverted; the level from Run(10)
                // is still there, giving a count of 2.
                Assert.Throws<InvalidOperationException>(() => session.RunAndCommit(new Fail()));
            }

            Assert.Equal(2, Levels(doc));
        }

        [Fact]
        public void AttachesToTheCallersTransaction_AndLeavesItOpen()
        {
            var doc = new Document();
            using (var t = new Transaction(doc, "Caller"))
            {
                t.Start();
                using (var session = new TransactionSession(doc, "Inner"))
                {
                    // Inside a caller's transaction the session joins it, so disposing the session
                    // neither commits nor ends it.
                    session.Run(new AddLevel(10));
                }

                Assert.Equal(TransactionStatus.Started, t.GetStatus());
                Assert.True(doc.IsModifiable);
                // Rolling back the caller's transaction also removes the session's level, so only
                // the first level is left.
                t.RollBack();
            }

            Assert.Equal(1, Levels(doc));
        }

        [Fact]
        public void Rollback_UndoesEverythingTheSessionDidOnDispose()
        {
            var doc = new Document();
            using (var session = new TransactionSession(doc, "Undo"))
            {
                session.Run(new AddLevel(10));
                session.RunAndCommit(new AddLevel(20));
                // This discards the uncommitted Run and also the step that was already committed
                // at 20.
                session.Rollback();
            }

            Assert.False(doc.IsModifiable);
            Assert.Equal(1, Levels(doc));
        }

        [Fact]
        public void SessionCanBeUsedAgainAfterItsTransactionEnded()
        {
            var doc = new Document();
            var session = new TransactionSession(doc, "Reuse");
            session.Run(new AddLevel(10));
            session.Dispose();
            // A Run after Dispose opens a new transaction, so both levels are kept: 1 + 2 = 3.
            session.Run(new AddLevel(20));
            session.Dispose();

            Assert.Equal(3, Levels(doc));
        }
    }
}

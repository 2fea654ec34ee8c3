/*
 * Buffers control events and, on request, turns them into one command for the project.
 * ProcessControlEvent only queues changes in the tracker. EmitControlChangeCommand resolves the
 * queue into delete, modify and add sets, asks the subclass for a command for each, and wraps the
 * non-null ones in a CompositeCommand. The tracker is cleared after every emit, including one that
 * throws, so each queued event is emitted at most once.
 */
using RenraNex.Commands;
using RenraNex.Logging;
using RenraNex.Projects;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling
{
    public abstract class ControlChangeHandler
      <TPlatformContext, TSFObject, TControlObject, TControlIdentifier>
      : IControlChangeHandler<TPlatformContext, TSFObject, TControlObject, TControlIdentifier>
      where TSFObject : IRenraNexObject
    {
        private readonly ControlChangeTracker<TSFObject, TControlObject, TControlIdentifier> _changeTracker;

        public ControlChangeHandler()
        {
            _changeTracker = new ControlChangeTracker<TSFObject, TControlObject, TControlIdentifier>();
        }

        public void ProcessControlEvent(RichControlBinding<TSFObject, TControlObject, TControlIdentifier> binding, ControlChangeType changeType)
        {
            // No work happens here. Arrival order is kept so the patterns can see which event came
            // last for each control.
            _changeTracker.Add(new ControlChange<TSFObject, TControlObject, TControlIdentifier>(binding, changeType));
        }

        public virtual ICommand EmitControlChangeCommand(RenraNexProject project, TPlatformContext doc, out List<IControlBinding<TControlIdentifier>> updatedBindings)
        {
            // Assigned first so the out parameter holds an empty list when nothing is queued or
            // when an exception is thrown before the add step.
            updatedBindings = new List<IControlBinding<TControlIdentifier>>();
            if (_changeTracker.IsEmpty)
            {
                return null;
            }

            try
            {
                var resolvedChanges = _changeTracker.Resolve();

                // The three factories run eagerly in the order delete, modify, add, and the list
                // keeps that order. OfType drops null results, so a subclass returns null to skip
                // a set.
                var commands = new List<ICommand>
                {
                    CreateDeleteCommand(resolvedChanges.Delete, project, doc),
                    CreateModifyCommand(resolvedChanges.Modify, project, doc),
                    CreateAddCommand(resolvedChanges.Add, project, doc, out updatedBindings),
                }
                .OfType<ICommand>();

                // The resolved lists were already handed to the factories, so clearing the queue
                // here loses nothing the command needs.
                _changeTracker.Reset();

                // Callers get null both for an empty queue and for changes that produced no
                // command at all.
                if (!commands.Any()) { return null; };
                return new CompositeCommand(commands.ToList());
            }
            catch
            {
                // Clearing on failure also drops the events that failed to resolve, so they are
                // not retried on the next emit. The exception still reaches the caller.
                _changeTracker.Reset();
                throw;
            }
        }

        protected abstract ICommand CreateAddCommand(
            List<RichControlBinding<TSFObject, TControlObject, TControlIdentifier>> addedControls,
            RenraNexProject project, TPlatformContext doc,
            out List<IControlBinding<TControlIdentifier>> updatedBindings);

        protected abstract ICommand CreateModifyCommand(
            List<RichControlBinding<TSFObject, TControlObject, TControlIdentifier>> modifiedControls,
            RenraNexProject project, TPlatformContext doc);

        protected abstract ICommand CreateDeleteCommand(
            List<RichControlBinding<TSFObject, TControlObject, TControlIdentifier>> deletedControls,
            RenraNexProject project, TPlatformContext doc);
    }
}

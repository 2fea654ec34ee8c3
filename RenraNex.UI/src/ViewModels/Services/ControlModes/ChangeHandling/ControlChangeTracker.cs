/*
 * Queues control changes per RenraNex object id, in arrival order, and reduces each object's
 * sequence to adds, modifies and deletes. Resolve offers each sequence to the patterns in list
 * order, uses the first one that matches, and merges the results into one ChangeResolution.
 * Resolve does not clear the queue itself; the owner calls Reset afterwards.
 */
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling.Patterns;

namespace RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling
{
    public class ControlChangeTracker<TSFObject, TControlObject, TControlIdentifier> where TSFObject : IRenraNexObject
    {
        public bool IsEmpty => !_actionQueue.Any();

        // RenraNex object guid -> changes
        private readonly Dictionary<Guid, List<ControlChange<TSFObject, TControlObject, TControlIdentifier>>> _actionQueue =
            new Dictionary<Guid, List<ControlChange<TSFObject, TControlObject, TControlIdentifier>>>();
        /// <summary>
        /// Order matters, because the first match wins. Copy claims every add-only sequence, so
        /// Modify receives only sequences that the Delete pattern rejected and that contain a
        /// non-add event.
        /// </summary>
        private readonly List<ChangePattern<TSFObject, TControlObject, TControlIdentifier>> _patterns = 
            new List<ChangePattern<TSFObject, TControlObject, TControlIdentifier>>
            {
                new Delete<TSFObject, TControlObject, TControlIdentifier>(),
                new Copy<TSFObject, TControlObject, TControlIdentifier>(),
                new Modify<TSFObject, TControlObject, TControlIdentifier>()
            };

        public void Reset()
        {
            _actionQueue.Clear();
        }

        public void Add(ControlChange<TSFObject, TControlObject, TControlIdentifier> change)
        {
            // The key is the object id, not the control. Events on different controls bound to one
            // object therefore share a list, which Modify later splits by control identifier.
            var id = change.Binding.RenraNexObject.Id;
            var listExists = _actionQueue.TryGetValue(id, out var actionList);

            if (listExists)
            {
                actionList.Add(change);
            }
            else
            {
                // A list is only created together with its first change, so no list in the queue
                // is ever empty.
                _actionQueue.Add(id, new List<ControlChange<TSFObject, TControlObject, TControlIdentifier>>(1) { change });
            }
        }

        public ChangeResolution<TSFObject, TControlObject, TControlIdentifier> Resolve()
        {
            var finalChanges = new ChangeResolution<TSFObject, TControlObject, TControlIdentifier>();

            foreach(var kvp in _actionQueue)
            {
                // A sequence no pattern matches throws and aborts the whole resolve.
                var pattern = _patterns.FirstOrDefault(p => p.Matches(kvp.Value));

                if(pattern == null)
                {
                    throw new InvalidOperationException("Could not resolve changes to a known pattern.");
                }

                var resolution = pattern.Resolve(kvp.Value);
                finalChanges.Append(resolution);
            }
            return finalChanges;
        }
    }
}

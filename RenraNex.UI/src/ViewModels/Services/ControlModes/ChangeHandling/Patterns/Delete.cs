/*
 * Turns an object's queued change sequence that holds only deletes into one delete of that
 * object's binding; the tracker tries this pattern before Copy and Modify.
 */
using RenraNex.Projects;
using System;
using System.Collections.Generic;

namespace RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling.Patterns
{
    /// <summary>
    /// One or more deletes and nothing else become a delete.
    /// </summary>
    public class Delete<TSFObject, TControlObject, TControlIdentifier>
      : ChangePattern<TSFObject, TControlObject, TControlIdentifier> where TSFObject : IRenraNexObject
    {
        public override bool Matches(List<ControlChange<TSFObject, TControlObject, TControlIdentifier>> changes)
        {
            // The count check matters because TrueForAll returns true on an empty list.
            return changes.Count > 0 && changes.TrueForAll(c => c.Type == ControlChangeType.Delete);
        }

        public override ChangeResolution<TSFObject, TControlObject, TControlIdentifier> Resolve(
          List<ControlChange<TSFObject, TControlObject, TControlIdentifier>> changes)
        {
            // Only the first change's binding is kept, so each object id yields one delete even
            // when several events were queued.
            return new ChangeResolution<TSFObject, TControlObject, TControlIdentifier>
            {
                Delete = { changes[0].Binding }
            };
        }
    }
}

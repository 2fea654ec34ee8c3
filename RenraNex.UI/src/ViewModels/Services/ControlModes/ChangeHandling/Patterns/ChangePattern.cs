/*
 * Contract for one rule that recognises a sequence of changes to a single object and reduces it to
 * bindings to add, modify or delete. The tracker calls Resolve only on a list for which Matches
 * returned true.
 */
using RenraNex.Projects;
using System.Collections.Generic;

namespace RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling.Patterns
{
    public abstract class ChangePattern<TSFObject, TControlObject, TControlIdentifier> where TSFObject : IRenraNexObject
    {
        public abstract bool Matches(List<ControlChange<TSFObject, TControlObject, TControlIdentifier>> changes);
        public abstract ChangeResolution<TSFObject, TControlObject, TControlIdentifier> Resolve(
            List<ControlChange<TSFObject, TControlObject, TControlIdentifier>> changes);
    }
}

/*
 * Matches a sequence made only of adds and passes each added binding through to the Add list in
 * order, so every add becomes its own new control. The tracker never supplies an empty list, where
 * All would also return true.
 */
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling.Patterns
{
    public class Copy<TSFObject, TControlObject, TControlIdentifier> : ChangePattern<TSFObject, TControlObject, TControlIdentifier> where TSFObject : IRenraNexObject
    {
        public override bool Matches(List<ControlChange<TSFObject, TControlObject, TControlIdentifier>> changes)
        {
            return changes.All(c => c.Type == ControlChangeType.Add);
        }

        public override ChangeResolution<TSFObject, TControlObject, TControlIdentifier> Resolve(
          List<ControlChange<TSFObject, TControlObject, TControlIdentifier>> changes)
        {
            var resolution = new ChangeResolution<TSFObject, TControlObject, TControlIdentifier>();

            foreach (var change in changes)
            {
                // The same binding added twice appears twice in the result.
                resolution.Add.Add(change.Binding);
            }

            return resolution;
        }
    }
}

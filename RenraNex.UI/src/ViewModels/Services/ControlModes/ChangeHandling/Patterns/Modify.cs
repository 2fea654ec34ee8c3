/*
 * Reduces a sequence that mixes deletes and adds on one object to either one modify plus extra
 * adds, or a single delete. Events are grouped per control identifier. A control is kept only
 * while its adds outnumber its deletes or its last event is an add.
 */
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling.Patterns
{
    public class Modify<TSFObject, TControlObject, TControlIdentifier>
      : ChangePattern<TSFObject, TControlObject, TControlIdentifier> where TSFObject : IRenraNexObject
    {
        public override bool Matches(List<ControlChange<TSFObject, TControlObject, TControlIdentifier>> changes)
        {
            var deletes = changes.Any(c => c.Type == ControlChangeType.Delete);
            var adds = changes.Any(c => c.Type == ControlChangeType.Add);

            return deletes && adds;

        }

        public override ChangeResolution<TSFObject, TControlObject, TControlIdentifier> Resolve(
          List<ControlChange<TSFObject, TControlObject, TControlIdentifier>> changes)
        {
            var resolution = new ChangeResolution<TSFObject, TControlObject, TControlIdentifier>();

            // Example: Delete on control A, then Add on control B, gives groups A [Delete] and B
            // [Add]. A is dropped and B is kept, so B's binding becomes the modify. Add then
            // Delete on A alone leaves no kept group.
            var groupings = changes.GroupBy(c => c.Binding.ControlIdentifier).Where(ShouldKeep);

            // If no groups are identified to add... simply remove any deleted controls
            if (!groupings.Any())
            {
                // Every control ended up deleted, so one delete is issued, using the binding from
                // the first recorded change.
                resolution.Delete.Add(changes.First().Binding);
            }
            else // Modify the control
            {
                // By the ShouldKeep rule every kept group holds at least one add, so Last with
                // this predicate cannot throw. The latest add's binding wins for each control.
                var controlBindings = groupings.Select(g => g.Last(a => a.Type == ControlChangeType.Add).Binding).ToList();

                // Groups follow the order in which each control first appeared. The first kept
                // control reuses the object as a modify, and the rest become new adds.
                resolution.Modify.Add(controlBindings.First());

                if (controlBindings.Count > 1)
                {
                    resolution.Add.AddRange(controlBindings.Skip(1));
                }
            }

            return resolution;
        }

        private bool ShouldKeep(IGrouping<TControlIdentifier, ControlChange<TSFObject, TControlObject, TControlIdentifier>> controlGroup)
        {
            // Keep all controls if more adds than deletes (implies multiple add states)
            // Keep all controls if last control action was an add
            return controlGroup.Count(c => c.Type == ControlChangeType.Add) > controlGroup.Count(c => c.Type == ControlChangeType.Delete)
                || controlGroup.Last().Type == ControlChangeType.Add;
        }
    }
}

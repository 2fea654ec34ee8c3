/*
 * Pairs a binding with the kind of event that hit it. The tracker queues these per object and the
 * patterns read Type to pick an outcome. ToString prints "Type | binding".
 */
using RenraNex.Projects;
using System;

namespace RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling
{
    public class ControlChange<TSFObject, TControlObject, TControlIdentifier> where TSFObject : IRenraNexObject
    {
        public RichControlBinding<TSFObject, TControlObject, TControlIdentifier> Binding { get; }
        public ControlChangeType Type { get; }

        public ControlChange(RichControlBinding<TSFObject, TControlObject, TControlIdentifier> binding, ControlChangeType type)
        {
            Binding = binding;
            Type = type;
        }

        public override string ToString()
        {
            return $"{Type} | {Binding}";
        }
    }
}

/*
 * Base for Grasshopper upgraders that replace an obsolete component while keeping its wiring;
 * subclasses supply only the version date and the two GUIDs. Upgrade records the sources of each
 * input and the recipients of each output by index. It swaps in the UpgradeTo component through
 * GH_UpgradeUtil.SwapComponents and reconnects both at the same indices. The replacement therefore
 * needs at least as many inputs and outputs as the old component, in matching order.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Obsolete
{
    public abstract class ReconnectUpgrader : IGH_UpgradeObject
    {
        public abstract DateTime Version { get; }

        public abstract Guid UpgradeFrom { get; }

        public abstract Guid UpgradeTo { get; }

        public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
        {
            // Only components are upgraded; any other document object returns null.
            if (!(target is IGH_Component old))
                return null;

            var sources = new List<System.Collections.Generic.List<IGH_Param>>();
            foreach (var param in old.Params.Input)
            {
                sources.Add(param.Sources.ToList());
            }

            var recipients = new List<System.Collections.Generic.List<IGH_Param>>();
            foreach (var param in old.Params.Output)
            {
                recipients.Add(param.Recipients.ToList());
            }

            var newComponent = GH_UpgradeUtil.SwapComponents(old, UpgradeTo, false);

            for (int i = 0; i < sources.Count; i++)
            {
                sources[i].ForEach(s => newComponent.Params.Input[i].AddSource(s));
            }

            for (int i = 0; i < recipients.Count; i++)
            {
                recipients[i].ForEach(r => r.AddSource(newComponent.Params.Output[i]));
            }

            return newComponent;
        }
    }
}

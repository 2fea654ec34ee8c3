/*
 * Lets saved definitions that contain the hidden Load RenraNex Project component swap it for its
 * replacement, reusing ReconnectUpgrader's rewiring.
 */
using Grasshopper.Kernel;
using System;

namespace RenraNexGH.Obsolete
{
    public class LoadProjectUpgrader : ReconnectUpgrader
    {
        public override DateTime Version => new DateTime(2024, 8, 6);
        public override Guid UpgradeFrom => new Guid("36A4BAAE-6987-4B71-A86F-4442DADA3E65");
        public override Guid UpgradeTo => new Guid("32ecf479-2a48-47f5-9206-427f532a1e42");
    }
}

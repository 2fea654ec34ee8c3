/*
 * Lets saved definitions that contain the hidden Save RenraNex Project component swap it for its
 * replacement, reusing ReconnectUpgrader's rewiring.
 */
using Grasshopper.Kernel;
using System;

namespace RenraNexGH.Obsolete
{
    public class SaveProjectUpgrader : ReconnectUpgrader
    {
        public override DateTime Version => new DateTime(2024, 8, 6);
        public override Guid UpgradeFrom => new Guid("f3de332f-ef9d-4eca-951f-a692949dcde5");
        public override Guid UpgradeTo => new Guid("06d04e76-d00b-4cf1-99c8-36dd5a70323e");
    }
}

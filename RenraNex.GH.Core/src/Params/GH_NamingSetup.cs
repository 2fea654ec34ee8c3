/*
 * Wraps an INamingSetup for Grasshopper data flow and is valid only while a setup is held;
 * Duplicate passes the same setup object to a new wrapper, and the text form is the setup's own
 * ToString.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Members.Helpers.Naming;

namespace RenraNex.GH.Core.Params
{
    public class GH_NamingSetup : GH_Goo<INamingSetup>
    {
        public GH_NamingSetup(INamingSetup namingSetup)
        {
            Value = namingSetup;
        }

        public GH_NamingSetup()
        {
        }

        public override bool IsValid => Value is not null;

        public override string TypeName => "NamingSetup";

        public override string TypeDescription => "RenraNex Naming Setup";

        public override IGH_Goo Duplicate() => new GH_NamingSetup(Value);

        public override string ToString() => Value.ToString();
    }
}

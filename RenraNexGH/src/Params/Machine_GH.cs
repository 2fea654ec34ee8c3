/*
 * Wraps an IMachine as Grasshopper data. Duplicate makes a new wrapper around the same machine
 * rather than a copy of it, and ToString passes through to the machine.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Machines;

namespace RenraNexGH.Params
{
    public class Machine_GH : GH_Goo<IMachine>
    {
        public Machine_GH() { }

        public Machine_GH(IMachine machine)
        {
            Value = machine;
        }

        public override bool IsValid => Value != null;

        public override string TypeName => "SF_Machine";

        public override string TypeDescription => "RenraNex Machine";

        public override IGH_Goo Duplicate() => new Machine_GH(Value);

        public override string ToString() => Value.ToString();
    }
}

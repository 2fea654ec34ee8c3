/*
 * Wraps an IMachine as a Grasshopper asset value, valid only while a machine is held.
 */
using RenraNex.Machines;

namespace RenraNex.GH.Core.Params
{
    public class GH_Machine : GH_AssetBase<IMachine>
    {
        public GH_Machine()
        {
        }

        public GH_Machine(IMachine machine)
        {
            Value = machine;
        }

        public override bool IsValid => Value != null;

        public override string TypeName => "Machine";

        public override string TypeDescription => "RenraNex Machine";

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() => new GH_Machine(Value);

        public override bool CastFrom(object source)
        {
            // A null source is refused here before GH_AssetBase sees it; every other source is
            // left to the base conversion.
            if (source == null)
            {
                return false;
            }

            return base.CastFrom(source);
        }
    }
}

/*
 * Exposes a member type's Machine as a named property, so property paths can read it from an
 * IMemberType.
 */
using STUDIO.Core.DataStructures.PropertyPaths;
using RenraNex.Machines;
using RenraNex.Members;

namespace RenraNex.Queries.Properties.MemberTypes
{
    public class MachineProperty : PropertyBase<IMemberType, IMachine>
    {
        public override string Name => "Machine";

        public override IMachine Get(IMemberType obj)
        {
            return obj.Machine;
        }
    }
}

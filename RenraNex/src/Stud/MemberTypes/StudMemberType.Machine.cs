using RenraNex.Stud.Machines;

namespace RenraNex.Stud.MemberTypes
{
    public partial class StudMemberType
    {
        /// <summary>
        /// A stud of the given section on the given machine, with the machine's profile dimensions and
        /// units; the material thickness is left at 0.
        /// </summary>
        private StudMemberType(StudMachine studMachine, StudSection section, double height, double lipWidth, double width)
            : this(width, height, lipWidth, 0, studMachine.LengthUnits, section)
        {
            MachineId = studMachine.Id;
        }
    }
}

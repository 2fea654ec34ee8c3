/*
 * Restricts a 1D punch geometry provider to stud members on stud machines and, for that pairing,
 * builds the machine profile polyline from the stud machine and the member's section.
 */
namespace RenraNex.Stud.Operations;

public sealed class StudMachine1dPunchGeometryProvider : RenraNex.Members.Machine1dPunchGeometryProvider
{
    protected override bool CanProvide(RenraNex.Members.Member member, RenraNex.Members.IMemberType memberType, RenraNex.Machines.IPunchMachine1d machine, RenraNex.Operations.IMachine1dPunch operation, RenraNex.Operations.IMachine1dPunchType operationType)
    {
        return memberType is RenraNex.Stud.MemberTypes.StudMemberType && machine is RenraNex.Stud.Machines.StudMachine;
    }

    /// <summary>
    /// Repeats the type test from CanProvide so the typed values can be bound; any other pairing
    /// yields null.
    /// </summary>
    protected override STUDIO.Core.Geometry.Polyline? CreateMachineProfile(RenraNex.Members.Member member, RenraNex.Members.IMemberType memberType, RenraNex.Machines.IPunchMachine1d machine)
    {
        return memberType is RenraNex.Stud.MemberTypes.StudMemberType studMember && machine is RenraNex.Stud.Machines.StudMachine studMachine
            ? RenraNex.Stud.MemberTypes.StudProfileGeometry.CreateMachineProfile(studMachine, studMember.Section)
            : null;
    }
}

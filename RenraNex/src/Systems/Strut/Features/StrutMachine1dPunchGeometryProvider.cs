/*
 * Supplies punch geometry for strut members. It accepts a request only for a strut member type on
 * a strut machine, and builds the machine profile through StrutProfileGeometry.
 */
using STUDIO.Core.Geometry;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Systems.Strut.Machines;
using RenraNex.Systems.Strut.MemberTypes;

namespace RenraNex.Systems.Strut.Features
{
    public sealed class StrutMachine1dPunchGeometryProvider : Machine1dPunchGeometryProvider
    {
        protected override bool CanProvide(
            Member member,
            IMemberType memberType,
            IPunchMachine1d machine,
            IMachine1dPunch operation,
            IMachine1dPunchType operationType
        )
        {
            // Both checks must hold; the other parameters are not consulted.
            return memberType is StrutMemberType && machine is StrutMachine;
        }

        protected override Polyline CreateMachineProfile(
            Member member,
            IMemberType memberType,
            IPunchMachine1d machine
        )
        {
            // Returns null when the machine is not a StrutMachine, a case that CanProvide already
            // rejects.
            return (machine as StrutMachine) is StrutMachine typedMachine
                ? StrutProfileGeometry.CreateMachineProfile(typedMachine)
                : null;
        }
    }
}

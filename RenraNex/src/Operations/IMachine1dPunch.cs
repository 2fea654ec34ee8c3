/*
 * Describes a punch operation that records a settable machine id and punch type.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using System;

namespace RenraNex.Operations
{
    public interface IMachine1dPunch :
        IOperation,
        IPrototype<IOperation>,
        IScalable
    {
        Guid MachineId { get; set; }
        IMachine1dPunchType Type { get; set; }
    }
}

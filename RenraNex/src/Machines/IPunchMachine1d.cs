/*
 * Holds a machine's list of punch types and looks one up by its name.
 */
using RenraNex.Operations;
using System.Collections.Generic;

namespace RenraNex.Machines
{
    public interface IPunchMachine1d
    {
        List<IMachine1dPunchType> Operations { get; }
        IMachine1dPunchType GetOperation(string name);
    }
}

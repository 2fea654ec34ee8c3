/*
 * A variable with a visit state, a stack of downstream variables, and a way to step back.
 */
using System.Collections.Generic;

namespace RenraNex.Structures
{
    interface IVariable
    {
        Stack<IVariable> DownstreamVariables { get; set; }
        VariableState State { get; }

        void StepBack();
        void ReplaceCurrentState(VariableState variableState);
    }
}

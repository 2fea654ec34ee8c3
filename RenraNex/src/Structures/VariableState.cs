/*
 * Pairs a search state with a candidate domain and copies any given sequence into a new list. A
 * null domain leaves Domain null rather than empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Structures
{
    [Serializable]
    internal class VariableState<T>
    {
        internal VariableState State { get; set; }

        internal List<T> Domain { get; set; }

        internal VariableState(IEnumerable<T> domain, VariableState state)
        {
            this.State = state;
            if (domain != null)
            {
                this.Domain = domain.ToList();
            }
        }
    }
}

/*
 * Tracks one search variable tied to a named property of a source object. It keeps a stack of
 * domain and state pairs whose top is the current state. The state-altering methods push, replace
 * or pop that top. StepBack undoes the current step: it first steps back every downstream variable
 * recorded since, then resets the source property when the restored state is not Assigned. The
 * constructor runs ResetVariable because every getter peeks the stack and would throw on an empty
 * history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RenraNex.Structures
{
    [Serializable]
    internal class Variable<T> : IVariable
    {
        private object _source;
        private string _propertyName;

        #region Properties
        internal Stack<VariableState<T>> History { get; set; }
        internal List<T> CurrentDomain => History.Peek().Domain;
        internal T CurrentValue
        {
            get
            {
                // An assigned variable holds its chosen value as the first domain entry; any other
                // state reports default(T), for example 0 for int.
                if (this.State == VariableState.Assigned)
                    return CurrentDomain[0];
                else
                    return default(T);
            }
        }
        public VariableState State => History.Peek().State;
        public Stack<IVariable> DownstreamVariables { get; set; }
        #endregion

        internal Variable(object source, string propertyName)
        {
            this._source = source;
            this._propertyName = propertyName;
            this.History = new Stack<VariableState<T>>();
            this.DownstreamVariables = new Stack<IVariable>();

            this.ResetVariable();
        }

        public void ResetVariable()
        {
            this.DownstreamVariables.Clear();
            this.History.Clear();
            // The initial state has a null domain, so CurrentDomain is null until a domain is
            // pushed.
            var state = new VariableState<T>(null, VariableState.Unvisited);

            this.PushNewState(state);
        }

        public void PurgeHistory()
        {
            // Keeps only the current state and drops everything beneath it.
            var state = History.Pop();
            History.Clear();
            History.Push(state);
        }
        
        #region State Altering methods
        public void PushNewState(IEnumerable<T> domain, VariableState state)
        {
            var newState = new VariableState<T>(domain.ToList(), state);
            PushNewState(newState);
        }

        public void PushNewState(VariableState<T> newState)
        {
            History.Push(newState);
        }

        public void ReplaceCurrentState(VariableState<T> newState)
        {
            History.Pop();

            History.Push(newState);
        }

        public void ReplaceCurrentState(VariableState variableState)
        {
            // The current domain is passed in, and the VariableState constructor copies it, so the
            // new state does not share a list with the one it replaces.
            var newState = new VariableState<T>(CurrentDomain, variableState);
            History.Pop();
            History.Push(newState);
        }

        public void ReplaceCurrentState(IEnumerable<T> domain)
        {
            var newState = new VariableState<T>(domain, State);
            History.Pop();
            History.Push(newState);
        }

        public void RemoveCurrentValue()
        {
            var tempState = History.Peek();
            // The first candidate is dropped before StepBack, which undoes downstream variables
            // and pops this same state. The shortened state is then pushed back, so a domain of a
            // and b becomes just b on top. An empty domain throws here.
            tempState.Domain.RemoveAt(0);
            StepBack();
            History.Push(tempState);
        }

        public void AddDownstreamVariable(IVariable variable)
        {
            DownstreamVariables.Push(variable);
        }

        public void StepBack()
        {
            // Downstream variables are undone newest first. One left Unvisited after its own step
            // back is marked Visited, keeping its domain.
            while (DownstreamVariables.Count > 0)
            {
                var variable = DownstreamVariables.Pop();
                variable.StepBack();
                if (variable.State == VariableState.Unvisited)
                {
                    variable.ReplaceCurrentState(VariableState.Visited);
                }
            }
            History.Pop();
            // State now reads the restored previous top. The property is looked up by name through
            // reflection and set to default(T) only if the source type has it.
            if (State != VariableState.Assigned)
            {
                var property = _source.GetType().GetProperty(_propertyName);
                if (property != null)
                {
                    property.SetValue(_source, default(T));
                }
            }
        }
        # endregion
    }
}

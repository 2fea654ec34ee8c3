// Plain CSP variable. An optional DomainComparer orders the domain when the solver initialises it.
using System.Collections;

namespace STUDIO.Core.Algorithms.Csp
{
    public class Variable<TObj, TVal> : IVariable<TObj, TVal>
    {
        public Variable(TObj variableObject, IEnumerable<TVal> domain)
        {
            VariableObject = variableObject;
            Domain = new List<TVal>(domain ?? Enumerable.Empty<TVal>());
        }

        public TObj VariableObject { get; }

        object IVariable.VariableObject => VariableObject;

        public List<TVal> Domain { get; set; }

        public IComparer<TVal> DomainComparer { get; set; }

        IList IVariable.Domain => Domain;

        IEnumerable<TVal> IVariable<TObj, TVal>.Domain
        {
            get => Domain;
            set => Domain = new List<TVal>(value ?? Enumerable.Empty<TVal>());
        }

        public void Initialize(IProblem problem)
        {
            OnInitialize(problem);
            // OrderBy is stable: values the comparer ranks equal keep their order.
            if (DomainComparer != null)
                Domain = Domain.OrderBy(v => v, DomainComparer).ToList();
        }

        protected virtual void OnInitialize(IProblem problem)
        {
        }

        public override string ToString() => $"Variable({VariableObject}, {Domain.Count} values)";
    }
}

// CSP variables: an object paired with a finite domain of candidate values.
using System.Collections;

namespace STUDIO.Core.Algorithms.Csp
{
    public interface IVariable
    {
        // Candidate values in the order the solver tries them.
        IList Domain { get; }

        object VariableObject { get; }

        // Called once by the solver after the constraints are initialised.
        void Initialize(IProblem problem);
    }

    public interface IVariable<TObj, TVal> : IVariable
    {
        new TObj VariableObject { get; }

        new IEnumerable<TVal> Domain { get; set; }
    }
}

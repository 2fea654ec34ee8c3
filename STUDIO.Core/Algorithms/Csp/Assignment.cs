// Values given to variables (keyed by variable instance).
namespace STUDIO.Core.Algorithms.Csp
{
    public class Assignment
    {
        private readonly Dictionary<IVariable, object> _values = new Dictionary<IVariable, object>();

        public Assignment()
        {
        }

        public Assignment(Assignment other)
        {
            _values = new Dictionary<IVariable, object>(other._values);
        }

        public int Count => _values.Count;

        public void Assign<TObj, TVal>(IVariable<TObj, TVal> variable, TVal value) => _values[variable] = value;

        // Throws KeyNotFoundException when the variable is not assigned.
        public TVal GetValue<TObj, TVal>(IVariable<TObj, TVal> variable) => (TVal)GetValue((IVariable)variable);

        public object GetValue(IVariable variable)
        {
            Reads?.Add(variable);
            if (_values.TryGetValue(variable, out var value))
                return value;
            throw new KeyNotFoundException();
        }

        public bool IsAssigned(IVariable variable)
        {
            Reads?.Add(variable);
            return _values.ContainsKey(variable);
        }

        // While set, collects the variables a constraint looks at (the solver uses it for constraints
        // that do not name their variables).
        internal HashSet<IVariable> Reads { get; set; }

        internal void Set(IVariable variable, object value) => _values[variable] = value;

        internal void Unassign(IVariable variable) => _values.Remove(variable);
    }
}

/*
 * Decides, once in the constructor, whether each bay's member goes Up or Down or the bay stays
 * Empty, by solving a constraint problem. Each bay becomes a variable whose domain is either its
 * fixed type or the choices its fixed neighbours leave open. Adjacent non-empty bays with at least
 * one unset type must differ. GetType only reads the stored assignment.
 */
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Sandbox.GH.Mellafen.Model
{
    public class NogginSolver
    {
        private readonly Problem _problem;
        private readonly Dictionary<NogginBay, IVariable<NogginBay, NogginType>> _variables;
        private readonly Assignment _assignment;

        public NogginSolver(NogginContext context)
        {
            var variables = new List<IVariable<NogginBay, NogginType>>();

            for (int i = 0; i < context.Bays.Count; i += 1)
            {
                var bay = context.Bays[i];
                var domain = GetDomain(bay, context);
                variables.Add(new Variable<NogginBay, NogginType>(bay, domain));
            }

            _variables = variables.ToDictionary(v => v.VariableObject, v => v);

            var constraints = new List<IConstraint>();
            // Pairs where both bays are fixed get no constraint, so their given types stand even
            // if they are equal; pairs touching an Empty bay are also unconstrained.
            for (int i = 0; i < context.Bays.Count - 1; i++)
            {
                var left = context.Bays[i];
                var right = context.Bays[i + 1];
                if (left.Type == NogginType.Empty || right.Type == NogginType.Empty) continue;
                if (left.Type != NogginType.Unset && right.Type != NogginType.Unset) continue;
                var constraint = new BinaryConstraint<NogginBay, NogginType, NogginBay, NogginType>(
                    variables[i],
                    variables[i + 1],
                    (a, b) => a != b);
                constraints.Add(constraint);
            }

            _problem = new Problem(variables, constraints);

            var solver = new CSPSolver();
            var solution = solver.Solve(_problem);
            if (solution == null) throw new InvalidOperationException("No solution found for noggin arrangement.");
            _assignment = solution;
        }

        private List<NogginType> GetDomain(NogginBay bay, NogginContext context)
        {
            // A fixed bay, including an Empty one, gets a single-value domain.
            if (bay.Type != NogginType.Unset) return new List<NogginType>(1) { bay.Type };

            var output = new List<NogginType>(2) { NogginType.Up, NogginType.Down };

            // Neighbours are looked up by BayIndex, which must match the bay's position in
            // context.Bays. An unset bay between a fixed Up and a fixed Down is left with an empty
            // domain, so no assignment can exist.
            if (bay.BayIndex > 0)
            {
                var left = context.Bays[bay.BayIndex - 1];
                if (left.Type == NogginType.Up || left.Type == NogginType.Down)
                    output.Remove(left.Type);
            }
            if (bay.BayIndex < context.Bays.Count - 1)
            {
                var right = context.Bays[bay.BayIndex + 1];
                if (right.Type == NogginType.Up || right.Type == NogginType.Down)
                    output.Remove(right.Type);
            }

            return output;
        }

        public NogginType GetType(NogginBay bay)
        {
            // The dictionary indexer throws for any bay not taken from the context this solver was
            // built on.
            var variable = _variables[bay];
            return _assignment.GetValue(variable);
        }
    }
}

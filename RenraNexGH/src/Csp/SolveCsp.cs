/*
 * Solves a constraint problem built from a list of variables and a list of constraints. Both lists
 * are unwrapped and passed to a Problem, and a CSPSolver searches that Problem for an assignment.
 * When an assignment is found, the value given to each variable is output in the same order as the
 * variables input. When the solver returns null, the output is left empty.
 */
using RenraNex.GH.Core.Params;
using STUDIO.Core.Algorithms.Csp;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Csp
{
    public class SolveCsp : STUDIOLicensedComponent
    {
        public SolveCsp()
          : base
          (
            "Solve CSP",
            "Solve",
            "Solve a CSP",
            category: "STUDIO",
            subcategory: "CSP"
          )
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Variable_Param(), "Variables", "V", "Variables", GH_ParamAccess.list);
            pManager.AddParameter(new Constraint_Param(), "Constraints", "C", "Constraints", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Assignments", "A", "Assignments for each variable", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var variablesWrappers = new List<GH_Variable>();
            var constraintWrappers = new List<GH_Constraint>();
            if (!DA.GetDataList(0, variablesWrappers)) return;
            if (!DA.GetDataList(1, constraintWrappers)) return;

            // Select is lazy, so the unwrapped variables are enumerated once when the Problem is
            // built and again when the values are read out; both passes keep the input order.
            var variables = variablesWrappers.Select(x => x.Value);
            var constraints = constraintWrappers.Select(x => x.Value);

            var problem = new Problem(variables, constraints);
            var solver = new CSPSolver();

            var assignment = solver.Solve(problem);
            // A null assignment means the solver produced no solution, and nothing is set on the
            // output.
            if (assignment != null)
            {
                // The cast requires that each variable is IVariable<object, double>. For variables
                // A and B, the output is A's value followed by B's value.
                var values = variables.Select(v => assignment.GetValue((IVariable<object, double>)v));
                DA.SetDataList(0, values);
            }
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("62F2F5A9-5F36-43CD-A1EB-7D9853BED08C");
    }
}

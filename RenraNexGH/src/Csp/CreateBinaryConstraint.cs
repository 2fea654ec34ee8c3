/*
 * Turns two constraint-problem variables and a text expression into a binary constraint. The
 * expression is placed inside the body of a lambda whose parameters are x and y as doubles. That
 * lambda is compiled at run time with Roslyn scripting, and the resulting predicate is bound to
 * the two variables in a BinaryConstraint. The constraint is then output as a GH_Constraint.
 * Inputs are read in the order X, Y, expression, and the first one that is missing ends the solve
 * with nothing output.
 */
using RenraNex.GH.Core.Params;
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using STUDIO.Core.Utility;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.Scripting;
using System;
using System.Drawing;

namespace RenraNexGH.Csp
{
    public class CreateBinaryConstraint : STUDIOLicensedComponent
    {
        public CreateBinaryConstraint()
          : base
          (
            "Create Binary Constraint",
            "BinCon",
            "Create a binary constraint",
            category: "STUDIO",
            subcategory: "CSP"
          )
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Variable_Param(), "Variable X", "X", "Variable", GH_ParamAccess.item);
            pManager.AddParameter(new Variable_Param(), "Variable Y", "Y", "Variable", GH_ParamAccess.item);
            // The text must be a C# boolean expression over x and y, because it becomes the lambda
            // body verbatim; for example 'x != y' becomes '(double x, double y) => x != y'.
            pManager.AddTextParameter("Expression", "E", "Example: 'x != y'", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Constraint_Param(), "Constraint", "C", "Constraint", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var X_wrapper = new GH_Variable();
            var Y_wrapper = new GH_Variable();
            string expression = string.Empty;

            // Returning here leaves the output empty for this solve.
            if (!DA.GetData(0, ref X_wrapper)) return;
            if (!DA.GetData(1, ref Y_wrapper)) return;
            if (!DA.GetData(2, ref expression)) return;

            //assume double-double constraint
            string function = $"(Func<double, double, bool>)((double x, double y) => {expression})";
            // Importing System lets the expression call Math members unqualified, as in
            // 'Math.Abs(x - y) > 1'.
            var scriptOptions = ScriptOptions.Default.AddImports("System");
            // The expression is recompiled on every solve, and .Result blocks until compilation
            // finishes; a compile error surfaces as an exception thrown from Result.
            var func = CSharpScript.EvaluateAsync<Func<double, double, bool>>(function, scriptOptions).Result;

            // The casts require that both inputs hold IVariable<object, double>, which is the type
            // CreateVariable produces.
            var V_X = (IVariable<object, double>)X_wrapper.Value;
            var V_Y = (IVariable<object, double>)Y_wrapper.Value;
            // X is passed first and Y second, so X's value is bound to the lambda's x and Y's
            // value to its y.
            var constraint = new BinaryConstraint<object, double, object, double>(V_X, V_Y, func);

            DA.SetData(0, new GH_Constraint(constraint));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("BC3BD70B-D9FA-42FC-B8C1-F761FAB2AF84");
    }
}

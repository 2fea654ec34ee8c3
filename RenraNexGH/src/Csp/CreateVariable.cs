/*
 * Builds a constraint-problem variable from an identifier of any type and a list of numbers that
 * form its domain. The variable is wrapped as a GH_Variable so that the binary-constraint and
 * solver components can consume it. If either input yields no data, the component stops and
 * outputs nothing.
 */
using RenraNex.GH.Core.Params;
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNexGH.Csp
{
    public class CreateVariable : STUDIOLicensedComponent
    {
        public CreateVariable()
          : base
          (
            "Create Variable",
            "Var",
            "Create variable",
            category: "STUDIO",
            subcategory: "CSP"
          )
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Idenitifier", "I", "Identifier", GH_ParamAccess.item);
            // List access gathers every incoming number into one domain, so the inputs 1, 2 and 3
            // give a variable whose candidate values are 1, 2 and 3.
            pManager.AddNumberParameter("Domain", "D", "Domain", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Variable_Param(), "Variable", "V", "Variable", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            object identifier = null;
            List<double> domain = new List<double>();

            if (!DA.GetData(0, ref identifier)) return;
            if (!DA.GetDataList(1, domain)) return;

            // Object identifiers paired with double values match the IVariable<object, double>
            // casts made by the other components.
            var variable = new Variable<object, double>(identifier, domain);

            DA.SetData(0, new GH_Variable(variable));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("A53B2A5D-4C22-422D-BBEF-F56F70395DDA");
    }
}

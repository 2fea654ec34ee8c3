namespace RenraNexGH.Conditions.RenraNexObjects
{
    using Grasshopper.Kernel;
    using RenraNex.Conditions.RenraNexObjects;
    using RenraNex.GH.Core.Params;
    using RenraNex.GH.Core.Resources;
    using STUDIO.GH.Components;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using Name = RenraNex.Conditions.RenraNexObjects.Name;

    /// <summary>
    /// Conditions that checks whether a RenraNex object has a name from a whitelist of names
    /// </summary>
    public class Name_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Name_Component"/> class.
        /// </summary>
        public Name_Component() : base(
            "(RenraNex Object) Name",
            "Name",
            "Conditions that checks whether a RenraNex object has a name from a whitelist of names",
            "RenraNex",
            "Conditions")
        { }

        /// <summary>
        /// Gets the Exposure.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// The RegisterInputParams.
        /// </summary>
        /// <param name="pManager">The pManager<see cref="GH_InputParamManager"/>.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Patterns has no default and is not optional, so a name condition is only built from
            // supplied patterns.
            pManager.AddTextParameter(
                "Patterns",
                "P",
                "Patterns may be literal strings (e.g., \"X1.A\") or include '*' wildcards (e.g., \"X1*\").",
                GH_ParamAccess.list);
            // Case sensitivity defaults to true both here and in the local variable below; keep
            // the two in step.
            pManager.AddBooleanParameter("Case Sensitive", "C", "Case sensitive?", GH_ParamAccess.item, true);
        }

        /// <summary>
        /// The RegisterOutputParams.
        /// </summary>
        /// <param name="pManager">The pManager<see cref="GH_OutputParamManager"/>.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        /// <summary>
        /// The SolveInstance.
        /// </summary>
        /// <param name="DA">The DA<see cref="IGH_DataAccess"/>.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var names = new List<string>();
            var caseSensitive = true;

            // An unwired pattern list ends the solve with no output.
            if (!DA.GetDataList(0, names))
            {
                return;
            }

            // The return value is ignored, so the default of true stands when nothing is supplied.
            DA.GetData(1, ref caseSensitive);

            // The pattern strings are passed unchanged; any wildcard handling belongs to Name.
            var newCondition = new Name(names, caseSensitive);
            DA.SetData(0, new GH_Condition(newCondition));
        }

        /// <summary>
        /// Gets the Icon.
        /// </summary>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the ComponentGuid.
        /// </summary>
        public override Guid ComponentGuid => new("6AE9C789-1C3F-44A0-991B-16E9DE999102");
    }
}

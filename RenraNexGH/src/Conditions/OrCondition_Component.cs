namespace RenraNexGH.Conditions
{
    using Grasshopper.Kernel;
    using RenraNex.GH.Core.Params;
    using RenraNex.GH.Core.Resources;
    using STUDIO.Core.Conditions;
    using STUDIO.Core.Conditions.Factories;
    using STUDIO.GH.Components;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    /// <summary>
    /// Create a condition in which at least one child condition must be true.
    /// </summary>
    public class OrCondition_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrCondition_Component"/> class.
        /// </summary>
        public OrCondition_Component() : base(
            "Or Condition",
            "Or",
            "Create a condition in which at least one child condition must be true",
            "RenraNex",
            "Conditions")
        { }

        /// <summary>
        /// Gets the Exposure.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// The RegisterInputParams.
        /// </summary>
        /// <param name="pManager">The pManager<see cref="GH_InputParamManager"/>.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access lets any number of conditions be combined in one Or.
            pManager.AddParameter(new Condition_Param(), "Conditions", "C", "Conditions", GH_ParamAccess.list);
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
            var conditions = new List<GH_Condition>();

            if (!DA.GetDataList(0, conditions))
            {
                return;
            }

            // Null items and values that are not ICondition are dropped; for example, inputs with
            // one null and two valid conditions give a two-child Or.
            var cs = conditions.Select(x => x == null ? default : x.Value).OfType<ICondition>().ToList();

            // When nothing valid remains, no condition is output rather than an Or over an empty
            // list.
            if (cs.Count == 0)
            {
                return;
            }

            // The factory receives only non-null ICondition values.
            var newC = ConditionFactory.CreateOrCondition(cs);

            DA.SetData(0, new GH_Condition(newC));
        }

        /// <summary>
        /// Gets the Icon.
        /// </summary>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the ComponentGuid.
        /// </summary>
        public override Guid ComponentGuid => new("C33BAA8F-B786-4ABE-94A9-2AE5C714183C");
    }
}

namespace RenraNexGH.Conditions
{
    using Grasshopper.Kernel;
    using RenraNex.GH.Core.Params;
    using RenraNex.GH.Core.Resources;
    using STUDIO.Core.Conditions.Factories;
    using STUDIO.GH.Components;
    using System;
    using System.Drawing;

    /// <summary>
    /// Invert a condition.
    /// </summary>
    public class NotCondition_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotCondition_Component"/> class.
        /// </summary>
        public NotCondition_Component() : base(
            "Not Condition",
            "Not",
            "Invert a condition",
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
            // Item access gives a single condition to invert.
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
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
            var condition = new GH_Condition();

            // An unwired input ends the solve with no output.
            if (!DA.GetData(0, ref condition))
            {
                return;
            }

            // Both a null wrapper and a null Value are treated as no input, and no Not condition
            // is produced.
            var c = condition == null ? default : condition.Value;

            if (c == null)
            {
                return;
            }

            // The factory is only ever called with a non-null condition.
            var newC = ConditionFactory.CreateNotCondition(c);

            DA.SetData(0, new GH_Condition(newC));
        }

        /// <summary>
        /// Gets the Icon.
        /// </summary>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the ComponentGuid.
        /// </summary>
        public override Guid ComponentGuid => new("A9381A5C-FD3D-429C-BA70-926A3E29A8E4");
    }
}

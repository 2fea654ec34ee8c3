namespace RenraNexGH.Conditions
{
    using Grasshopper.Kernel;
    using RenraNex.GH.Core.Params;
    using RenraNex.GH.Core.Resources;
    using STUDIO.Core.Conditions.Primitives;
    using STUDIO.GH.Components;
    using System;
    using System.Drawing;

    /// <summary>
    /// Condition that is always true.
    /// </summary>
    public class TrueCondition_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrueCondition_Component"/> class.
        /// </summary>
        public TrueCondition_Component() : base(
            "True Condition",
            "True",
            "Condition that is always true",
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
        { }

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
            // The object type argument lets this condition be applied to values of any type.
            DA.SetData(0, new GH_Condition(new TrueCondition<object>()));
        }

        /// <summary>
        /// Gets the Icon.
        /// </summary>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the ComponentGuid.
        /// </summary>
        public override Guid ComponentGuid => new("FB45B90F-ECBC-4487-BAC3-4EADEB5D1B35");
    }
}

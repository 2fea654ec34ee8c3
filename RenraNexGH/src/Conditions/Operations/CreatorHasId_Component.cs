namespace RenraNexGH.Conditions.Operations
{
    using Grasshopper.Kernel;
    using RenraNex.Conditions.Operations;
    using RenraNex.GH.Core.Params;
    using RenraNex.GH.Core.Resources;
    using STUDIO.GH.Components;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Defines the <see cref="CreatorHasId_Component" />.
    /// </summary>
    public class CreatorHasId_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreatorHasId_Component"/> class.
        /// </summary>
        public CreatorHasId_Component() : base(
            "(Operation) Creator Has ID",
            "Creator",
            "Condition that checks the ID of an operation's creator",
            "RenraNex",
            "Conditions")
        { }

        /// <summary>
        /// Gets the Exposure.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        /// <summary>
        /// The RegisterInputParams.
        /// </summary>
        /// <param name="pManager">The pManager<see cref="GH_InputParamManager"/>.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // IDs is the only input, read at index 0 in SolveInstance.
            pManager.AddParameter(new Guid_Param(), "IDs", "ID", "IDs", GH_ParamAccess.list);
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
            var ids = new List<Guid>();

            // An unwired ID list ends the solve; a supplied list is passed on without filtering or
            // de-duplication.
            if (!DA.GetDataList(0, ids))
            {
                return;
            }

            // The ID list is handed to CreatorHasId as it was read.
            var newCondition = new CreatorHasId(ids);
            DA.SetData(0, new GH_Condition(newCondition));
        }

        /// <summary>
        /// Gets the Icon.
        /// </summary>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the ComponentGuid.
        /// </summary>
        public override Guid ComponentGuid => new("C81A403F-E098-475D-9E34-B55004FA830A");
    }
}

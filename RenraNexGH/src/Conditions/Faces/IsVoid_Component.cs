using Grasshopper.Kernel;
using STUDIO.Core.Conditions.PSub.Faces;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Faces
{
    /// <summary>
    /// Create Is Void condition
    /// </summary>
    public class IsVoid_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IsVoid_Component() : base("(Face) Is Void", "Void", "Condition that checks whether a face is void", "RenraNex", "Conditions") { }

        /// <summary>
        /// Exposure for ribbon
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.octonary;

        /// <summary>
        /// Register Input Params
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            
        }

        /// <summary>
        /// register output params
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // No inputs are registered; the component simply emits a fixed condition.
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solve instance
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // IsVoid has no parameters, so every output is equivalent and the component does not
            // depend on any input data.
            var cond = new IsVoid();
            DA.SetData(0, new GH_Condition(cond));
        }

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Component Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("967B850A-ED45-4995-9F9C-4EDB0212C9D5");
    }
}

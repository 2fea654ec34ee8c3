using Grasshopper.Kernel;
using STUDIO.Core.Conditions.PSub.HalfEdgeLists;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNexGH.Conditions.HalfEdgeLists
{
    /// <summary>
    /// Create Is Closed condition
    /// </summary>
    public class IsClosed_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IsClosed_Component() : base("(Halfedge List) Is Closed", "Closed", "Create is closed opening condition", "RenraNex", "Conditions") { }

        /// <summary>
        /// Exposure for ribbon
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.septenary;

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
            // No inputs are registered, so this output is the component's only interface.
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solve instance
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The condition takes no parameters, so every solve produces an equivalent IsClosed
            // condition.
            var cond = new IsClosed();
            DA.SetData(0, new GH_Condition(cond));
        }

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Component Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("FD2053D7-37CE-4F30-88D0-5797C0E82899");
    }
}

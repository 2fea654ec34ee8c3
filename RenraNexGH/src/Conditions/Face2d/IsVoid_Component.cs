/*
 * Grasshopper component with no inputs that outputs a new face IsVoid condition, wrapped in
 * GH_Condition, each time it solves.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Conditions.Face2d
{
    public class IsVoid_Component : STUDIOLicensedComponent
    {
        public IsVoid_Component() : base("(Face) Is Void"
                                        , "Void"
                                        , "Condition that checks whether a face is void"
                                        , "RenraNex"
                                        , "Conditions")
        {
        }

        #region Exposure

        /// <summary>
        /// octonary places this component in the same toolbar section as the other face conditions
        /// in this document.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.octonary;

        #endregion

        #region Inputs / Outputs

        /// <summary>
        /// No parameters are registered, so SolveInstance has nothing to read and always sets an
        /// output.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            DA.SetData(0, new GH_Condition(new STUDIO.Core.Conditions.Face2d.IsVoid()));
        }

        #endregion
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("{967B850A-ED45-4995-9F9C-4EDB0212C9D5}");
    }
}

/*
 * Emits a parameterless IsVoid face condition. With no inputs registered, Grasshopper runs
 * SolveInstance once per solution, and each run outputs a newly created IsVoid wrapped in
 * GH_Condition.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Utility.Parameters;
using STUDIO.GH.Params;
using STUDIO.GH.Components;
using STUDIO.Core.Conditions.PSub.Faces;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Conditions.Faces
{
    public class IsVoid_Component : STUDIOLicensedComponent
    {
        public IsVoid_Component() : base("(Face) Is Void", "Void",
            "Condition that checks whether a face is void", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.octonary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A new instance is built on every solve instead of being cached.
            DA.SetData(0, new GH_Condition(new IsVoid()));
        }
        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper stores this Guid in saved definitions to identify the component, so changing
        /// it stops existing files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("967B850A-ED45-4995-9F9C-4EDB0212C9D5");
    }
}

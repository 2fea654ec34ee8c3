/*
 * Emits an IsTerminal condition that takes no settings, wrapped in an untyped GH_Condition. With
 * no inputs, SolveInstance runs once per solution and creates a new condition instance each time.
 * The class derives directly from GH_Component rather than from STUDIOLicensedComponent like the
 * neighbouring condition components.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;

using RenraNex.Conditions.MemberConnection;
using Rhino.Geometry;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Conditions.MemberConnection
{
    public class IsTerminal_Component : GH_Component
    {

        public IsTerminal_Component()
          : base("(Member-Connection) Is Terminal", "Terminal", "Checks whether a member terminates at a connection",
                "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        /// <summary>
        /// No inputs are registered, so the single output never depends on upstream data.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IsTerminal cond = new IsTerminal();

            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
       
        public override Guid ComponentGuid => new Guid("06EBE815-A461-49CF-A88E-AEDE8D82CDE2");
    }
}

/*
 * Builds a Length condition over members that accepts lengths within an interval, with a flag for
 * strict domain inclusion, and outputs it as an untyped condition. The Rhino interval is converted
 * to the STUDIO domain type before the condition is constructed.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Conditions.Members;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Members
{
    public class Length_Component : STUDIOLicensedComponent
    {
        public Length_Component()
          : base("(Member) Length", "Length", "Condition that tests whether the length of a member is within a given domain.", "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "Acceptable length domain", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Strict", "S", "Strict domain inclusion", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Interval.Unset only seeds the ref argument; it never reaches the condition, because
            // a failed read of input 0 returns first.
            var domain = Interval.Unset;
            var strict = true;

            if (!DA.GetData(0, ref domain)) return;
            // Strict has a registered default of true, but if reading it still fails, the method
            // returns and no condition is output.
            if (!DA.GetData(1, ref strict)) return;

            var condition = new Length(domain.ToStudioDomain(), strict);
            DA.SetData(0, new GH_Condition(condition));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("B8FD3296-467C-408B-B518-5B55A7E1AA6B");
    }
}

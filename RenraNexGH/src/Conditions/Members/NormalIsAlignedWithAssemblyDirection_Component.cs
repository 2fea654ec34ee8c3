/*
 * Builds a NormalIsAlignedWithAssemblyDirection condition over members from a direction vector, a
 * flag that accepts the reversed direction and an optional angle interval, and outputs it as a
 * typed Member condition. Per its description, the direction is taken relative to the member's
 * assembly plane rather than world axes. The Rhino vector and interval are converted to STUDIO
 * types before the condition is constructed.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Conditions.Members;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Members
{
    public class NormalIsAlignedWithAssemblyDirection_Component : STUDIOLicensedComponent
    {
        public NormalIsAlignedWithAssemblyDirection_Component()
          : base("(Member) Normal Is Aligned With Assembly Direction", "Aligned", "Condition that checks whether a member normal is aligned with a direction, relative to its assembly plane", "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Direction", "D", "Relative Direction Vector",
              GH_ParamAccess.item);
            pManager.AddBooleanParameter("Accept Reverse", "R", "Accept reverse",
              GH_ParamAccess.item, true);
            pManager.AddIntervalParameter("Angle Range", "A",
              "The angular range accepted around the direction vector",
              GH_ParamAccess.item);
            // Only the angle range is optional; the direction has no default, and the reverse flag
            // defaults to true.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Condition", "C", "Condition",
              GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var direction = Vector3d.Unset;
            var accept_reverse = true;
            // When the angle input is empty, this narrow interval from -0.01 to 0.01 is passed on
            // instead.
            var angle = new Interval(-1.0E-2, 1.0E-2);

            // Direction is required: Vector3d.Unset never reaches the condition, because a failed
            // read returns before any output is set.
            if (!DA.GetData(0, ref direction)) return;

            // The results of these two reads are ignored, so missing values keep the defaults set
            // above.
            DA.GetData(1, ref accept_reverse);
            DA.GetData(2, ref angle);

            var condition = new NormalIsAlignedWithAssemblyDirection(direction.ToStudioVector3d(), accept_reverse, angle.ToStudioDomain());
            DA.SetData(0, new GH_Condition<Member>(condition));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("1b23673c-3218-45b5-8884-1fd5d2bc4bb9");
    }
}

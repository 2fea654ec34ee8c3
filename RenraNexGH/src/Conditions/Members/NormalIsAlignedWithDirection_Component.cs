/*
 * Creates a NormalIsAlignedWithDirection condition over members from a world direction vector, a
 * reverse-acceptance flag and an optional angle interval, and outputs it as a typed Member
 * condition. Apart from the condition class it constructs and the description of its direction
 * input, it follows the same read, default and convert steps as the assembly-direction variant.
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
    public class NormalIsAlignedWithDirection_Component : STUDIOLicensedComponent
    {
        public NormalIsAlignedWithDirection_Component()
          : base("(Member) Normal Is Aligned With Direction", "Aligned", "Condition that checks whether a member normal is aligned with a direction", "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Direction", "D", "World Direction Vector",
              GH_ParamAccess.item);
            pManager.AddBooleanParameter("Accept Reverse", "R", "Accept reverse",
              GH_ParamAccess.item, true);
            pManager.AddIntervalParameter("Angle Range", "A",
              "The angular range accepted around the direction vector",
              GH_ParamAccess.item);
            // Marking the angle input optional means an empty input keeps the local default
            // instead of blocking the solve.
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
            // The default interval of -0.01 to 0.01 is what the condition gets whenever no angle
            // range is connected.
            var angle = new Interval(-1.0E-2, 1.0E-2);

            // No direction means no output: the method returns before SetData, so Vector3d.Unset
            // is never converted.
            if (!DA.GetData(0, ref direction)) return;

            DA.GetData(1, ref accept_reverse);
            DA.GetData(2, ref angle);

            // Both Rhino values are converted with the STUDIO extension methods, and the reverse
            // flag is passed as read, defaulting to true.
            var condition = new NormalIsAlignedWithDirection(direction.ToStudioVector3d(), accept_reverse, angle.ToStudioDomain());
            DA.SetData(0, new GH_Condition<Member>(condition));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("e3d0a5db-00e1-423d-aece-ef247bdd446e");
    }
}

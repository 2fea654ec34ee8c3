/*
 * Builds a member condition that compares a member's normal against a world direction. It takes a
 * flag for accepting the reversed direction and an interval of accepted angles. The extensions
 * ToStudioVector3d and ToStudioDomain convert the Rhino Vector3d and Interval to STUDIO types
 * before construction. Unlike the other components, the output is typed Condition_Param<Member>
 * and carries a GH_Condition<Member>.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using Rhino.Geometry;
using RenraNex.Conditions.Members;
using STUDIO.GH.Components;

namespace RenraNex.GH.Conditions.Members
{
    public class NormalIsAlignedWithDirection_Component : STUDIOLicensedComponent
    {

        public NormalIsAlignedWithDirection_Component()
          : base("(Member) Normal Is Aligned With Direction", "Aligned", "Condition that checks whether a member normal is aligned with a direction",
                "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Direction", "D", "World Direction Vector", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Accept Reverse", "R", "Accept reverse", GH_ParamAccess.item, true);
            pManager.AddIntervalParameter("Angle Range", "A", "The angular range accepted around the direction vector", GH_ParamAccess.item);
            // Only the angle range is optional. The direction has no default, so the component
            // does not solve until one is supplied.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<RenraNex.Members.Member>(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Vector3d vector =  Vector3d.Unset;
            bool allowReverse = true;
            // This is the fallback when no range is connected: GetData fails and leaves the
            // interval of -0.01 to 0.01 untouched.
            Interval range = new Interval(-0.01, 0.01);

            // Vector3d.Unset is never passed on, because a missing direction returns here.
            if (!DA.GetData(0, ref vector)) return;
            DA.GetData(1, ref allowReverse);
            DA.GetData(2, ref range);
            

            NormalIsAlignedWithDirection cond = new NormalIsAlignedWithDirection(vector.ToStudioVector3d(), allowReverse, range.ToStudioDomain());

            DA.SetData(0, new STUDIO.GH.Params.GH_Condition<RenraNex.Members.Member>(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("e3d0a5db-00e1-423d-aece-ef247bdd446e");
    }
}

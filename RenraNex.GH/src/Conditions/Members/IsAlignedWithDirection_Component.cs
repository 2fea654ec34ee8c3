/*
 * Builds a member condition that checks whether a member's axis lines up with a world direction,
 * within an angular range and optionally in reverse. Only the direction is required. Accept
 * Reverse defaults to true. Angle Range is optional, with a local fallback of -0.01 to 0.01. Both
 * values are converted to STUDIO types, and the resulting IsAlignedWithDirection is output typed
 * to Member.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;

namespace RenraNex.GH.Conditions.Members
{
    public class IsAlignedWithDirection_Component : STUDIOLicensedComponent
    {
        public IsAlignedWithDirection_Component() : base("(Member) Is Aligned With Direction", "Aligned", "Condition that checks whether a member axis is aligned with a direction", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The vector is taken in world coordinates, unlike the assembly-relative variants, and
            // is passed on with all three components.
            pManager.AddVectorParameter("Direction", "D", "World Direction Vector", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Accept Reverse", "R", "Accept reverse", GH_ParamAccess.item, true);
            pManager.AddIntervalParameter("Angle Range", "A", "The angular range accepted around the direction vector", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Vector3d studVec = Vector3d.Unset;
            bool acceptReverse = true;
            // The fallback range, a band 0.02 wide centred on zero, applies when Angle Range is
            // left empty.
            Interval studInt = new Interval(-0.01, 0.01);

            if (!DA.GetData(0, ref studVec))
                return;
            // These reads ignore their result, so unset inputs keep true and the fallback range.
            DA.GetData(1, ref acceptReverse);
            DA.GetData(2, ref studInt);

            STUDIO.Core.Geometry.Vector3d vector3D = studVec.ToStudioVector3d();
            STUDIO.Core.Geometry.Domain domain = studInt.ToStudioDomain();

            RenraNex.Conditions.Members.IsAlignedWithDirection isAlignedWithDirection = new RenraNex.Conditions.Members.IsAlignedWithDirection(vector3D, acceptReverse, domain);
            DA.SetData(0, new GH_Condition<Member>(isAlignedWithDirection));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Guid parsing ignores letter case, so this lowercase string is equivalent to an uppercase
        /// one. Saved definitions depend on the value staying the same.
        /// </summary>
        public override Guid ComponentGuid => new Guid("319a2c4c-06c7-46d7-b6ae-a891ccce21a4");
    }
}

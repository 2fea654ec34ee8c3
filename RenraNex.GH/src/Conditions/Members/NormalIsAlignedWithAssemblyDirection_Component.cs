/*
 * Builds a member condition that checks whether a member's normal lines up with a direction
 * relative to its assembly plane, within an angular range and optionally in reverse. Only the
 * direction is required. Accept Reverse defaults to true. Angle Range is optional, with a local
 * fallback of -0.01 to 0.01. The vector and range are converted to STUDIO types for
 * NormalIsAlignedWithAssemblyDirection, which is output typed to Member.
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
    public class NormalIsAlignedWithAssemblyDirection_Component : STUDIOLicensedComponent
    {
        public NormalIsAlignedWithAssemblyDirection_Component() : base("(Member) Normal Is Aligned With Assembly Direction", "Aligned", "Condition that checks whether a member normal is aligned with a direction, relative to its assembly plane", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The vector is passed on with all three components, because this component removes
            // none of them.
            pManager.AddVectorParameter("Direction", "D", "Relative Direction Vector", GH_ParamAccess.item);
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

            // The arguments follow the same order as the other alignment conditions: direction,
            // reverse flag, then angular domain.
            RenraNex.Conditions.Members.NormalIsAlignedWithAssemblyDirection normalIsAlignedWithAssemblyDirection = new RenraNex.Conditions.Members.NormalIsAlignedWithAssemblyDirection(vector3D, acceptReverse, domain);
            DA.SetData(0, new GH_Condition<Member>(normalIsAlignedWithAssemblyDirection));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Guid parsing ignores letter case, so this lowercase string is equivalent to an uppercase
        /// one. Saved definitions depend on the value staying the same.
        /// </summary>
        public override Guid ComponentGuid => new Guid("1b23673c-3218-45b5-8884-1fd5d2bc4bb9");
    }
}

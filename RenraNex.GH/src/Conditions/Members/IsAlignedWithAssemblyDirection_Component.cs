/*
 * Builds a member condition that checks whether a member lines up with a direction given relative
 * to its assembly plane, within an angular range and optionally also in reverse. Only the
 * direction is required. Accept Reverse defaults to true. Angle Range is optional, with a local
 * fallback of -0.01 to 0.01. The vector and range are converted to STUDIO types and passed to
 * IsAlignedWithAssemblyDirection, which is output typed to Member.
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
    public class IsAlignedWithAssemblyDirection_Component : STUDIOLicensedComponent
    {
        public IsAlignedWithAssemblyDirection_Component() : base("(Member) Is Aligned With Assembly Direction", "Aligned", "Condition that checks whether a member is aligned with a direction on its assembly plane", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The whole vector, Z included, is passed to the condition, because this component
            // does not drop Z itself.
            pManager.AddVectorParameter("Direction", "D", "Direction Vector relative to assembly plane (only X and Y considered)", GH_ParamAccess.item);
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
            // This is the range used when Angle Range is empty: a band 0.02 wide centred on zero.
            Interval studInt = new Interval(-0.01, 0.01);

            if (!DA.GetData(0, ref studVec))
                return;
            // Both of these reads ignore their result, so absent inputs keep the local values true
            // and -0.01 to 0.01.
            DA.GetData(1, ref acceptReverse);
            DA.GetData(2, ref studInt);

            STUDIO.Core.Geometry.Vector3d vector3D = studVec.ToStudioVector3d();
            STUDIO.Core.Geometry.Domain domain = studInt.ToStudioDomain();

            // The order of arguments is direction, reverse flag, then angular domain.
            RenraNex.Conditions.Members.IsAlignedWithAssemblyDirection isAlignedWithAssemblyDirection = new RenraNex.Conditions.Members.IsAlignedWithAssemblyDirection(vector3D, acceptReverse, domain);
            DA.SetData(0, new GH_Condition<Member>(isAlignedWithAssemblyDirection));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions refer to the component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("71ECA3F2-727B-4C25-B379-30265076087A");
    }
}

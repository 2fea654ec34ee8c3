/*
 * Splits a Member back into the values CreateMember accepts: analytical axis, name, normal, member
 * type, priority and both justifications. Outputs are set by index in the order they are
 * registered, which mirrors CreateMember's inputs.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Exceptions;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Members
{
    public class DeconstructMember_Component : STUDIOLicensedComponent
    {
        public DeconstructMember_Component()
          : base("Deconstruct Member", "DeMember",
              "Deconstruct member into its component parts", "RenraNex", "01_Members")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member to deconstruct", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("AnalyticalAxis", "AA", "Analytical axis of the member", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name of the member. ", GH_ParamAccess.item);
            pManager.AddVectorParameter("Normal", "V", "Vector representing the normal of the member", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "The member type of the member", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Priority", "P", "The priority of the member", GH_ParamAccess.item);
            pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Member gh_member = null;
            if (!DA.GetData(0, ref gh_member))
                return;

            // The null-conditional accesses below make each output null when the wrapper holds no
            // member.
            Member member = gh_member?.Value;

            // Only the analytical curve is output, converted back to a Rhino curve. A null
            // analytical curve gives a null output.
            DA.SetData(0, member?.Axis.Analytical?.ToRhinoCurve());
            DA.SetData(1, member?.Name);
            // The normal is sampled at parameter 0 of the axis, so only the value there is
            // reported.
            DA.SetData(2, member?.Axis.NormalAt(0).ToRhinoVector3d());
            // The member type is re-wrapped only when present, so a member without a type gives a
            // null output rather than an empty wrapper.
            DA.SetData(3, member?.MemberType == null ? null : new GH_MemberType(member?.MemberType));
            DA.SetData(4, member?.Priority);
            // The justifications go out as enum values into integer outputs, matching the integer
            // inputs of CreateMember.
            DA.SetData(5, member?.XJustification);
            DA.SetData(6, member?.YJustification);
        }

        protected override Bitmap Icon => RenraNexGHResources.DeconstructMember;

        public override Guid ComponentGuid => new Guid("31701be1-60aa-4ccf-b6fd-9489e130a40a");

    }
}

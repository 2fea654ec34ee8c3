/*
 * Splits a Member back into the axis, name, normal, member type, priority and justifications that
 * the Create Member component accepts. SolveInstance reads the wrapper, then writes each property
 * to the output at its registration index. Null-conditional access means a wrapper without a
 * member yields null on each output instead of throwing.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Members
{
    public class DeconstructMember_Component : STUDIOLicensedComponent
    {
        public DeconstructMember_Component()
          : base("Deconstruct Member", "DeMember", "Deconstruct member into its component parts", "RenraNex", "01_Members") { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member to deconstruct", GH_ParamAccess.item);
        }
        /// <summary>
        /// Outputs mirror the inputs of Create Member, though here the member type is the full
        /// object rather than only an id.
        /// </summary>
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
            GH_Member grasshopperMember = null;

            if (!DA.GetData(0, ref grasshopperMember))
                return;

            Member member = grasshopperMember?.Value;
            // The analytical curve is converted back to a Rhino curve; a null analytical curve
            // gives a null output.
            DA.SetData(0, member?.Axis.Analytical?.ToRhinoCurve());
            DA.SetData(1, member?.Name);
            // The normal is sampled at parameter 0 of the axis, so a normal that varies along the
            // axis is reported only at that point.
            DA.SetData(2, member?.Axis.NormalAt(0).ToRhinoVector3d());
            // A GH_MemberType wrapper is created only when the member has a member type, so no
            // empty wrapper reaches the output.
            DA.SetData(3, member?.MemberType != null ? new GH_MemberType(member?.MemberType) : null);
            DA.SetData(4, member?.Priority);
            // Justifications are written as enum values into integer outputs, giving the 0–2 codes
            // listed in the descriptions.
            DA.SetData(5, member?.XJustification);
            DA.SetData(6, member?.YJustification);
        }
        protected override Bitmap Icon => RenraNexGHResources.DeconstructMember;
        public override Guid ComponentGuid => new Guid("31701be1-60aa-4ccf-b6fd-9489e130a40a");
    }
}

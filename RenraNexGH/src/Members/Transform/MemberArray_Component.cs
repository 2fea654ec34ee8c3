/*
 * Builds a MemberArray member transform from a plane, a spacing, a rotation in radians and two
 * integer justifications, and outputs it wrapped as a GH_MemberTransform. No members are moved
 * here; the transform is only constructed, to be applied elsewhere, for example by Apply Member
 * Transform.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using RenraNex.Members.Transforms;
using RenraNex.Members;

namespace RenraNexGH.Members.Transform
{
    public class MemberArray_Component : STUDIOLicensedComponent
    {
        public MemberArray_Component()
          : base("Member Array", "Array", "Create a member array member transform", "RenraNex", "01_Members")
        { }

        public override GH_Exposure Exposure => GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Location of member array", GH_ParamAccess.item);
            pManager.AddNumberParameter("Spacing", "S", "Spacing between members", GH_ParamAccess.item);
            // The default of 0 points members along the plane's +X normal, per the input
            // description; Pi turns them to -X.
            pManager.AddNumberParameter("Rotation", "R", "Rotation (in radians) of members in array. 0 = normal to plane +X. Pi = normal to plane -X", GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter("X Justification", "X", "X Justification", GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberTransform_Param(), "Member Transform", "T", "Member Transform", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var rhinoPlane = Rhino.Geometry.Plane.Unset;
            // The 10.0 is never used: if the spacing read fails the method returns, and otherwise
            // the read overwrites it.
            var spacing = 10.0;
            var rotation = 0.0;
            int x = 0;
            int y = 0;

            // Plane and spacing are required, while rotation and both justifications fall back to
            // their registered defaults of 0.
            if (!DA.GetData(0, ref rhinoPlane)) { return; }
            if (!DA.GetData(1, ref spacing)) { return; }
            DA.GetData(2, ref rotation);
            DA.GetData(3, ref x);
            DA.GetData(4, ref y);

            // x and y are cast to the justification enums with no range check, so 0 selects
            // whichever member has value 0 and out-of-range integers pass through unchanged.
            var memberArray = new MemberArray(
                (XJustification)x,
                (YJustification)y,
                rhinoPlane.ToStudioPlane(),
                spacing,
                rotation);

            DA.SetData(0, new GH_MemberTransform(memberArray));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid
        {
            get { return new Guid("8E7AD110-A7BF-4C35-96A5-0D19402E58C9"); }
        }
    }
}

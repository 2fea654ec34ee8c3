/*
 * Turns an axis curve plus optional name, normal, member type, priority and justification inputs
 * into one Member for the Grasshopper canvas. Grasshopper calls RegisterInputParams and
 * RegisterOutputParams once to build the input and output slots, then calls SolveInstance for each
 * item. SolveInstance reads the slots by their registration index, converts the Rhino curve into a
 * segmented analytical curve, and emits the member wrapped in a GH_Member. The axis is the only
 * required input.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using Curve = Rhino.Geometry.Curve;
using Vector3d = Rhino.Geometry.Vector3d;

namespace RenraNex.GH.Members
{
    public class CreateMember_Component : STUDIOLicensedComponent
    {
        public CreateMember_Component()
          : base("Create Member", "Member", "Create a member to add to a structure", "RenraNex", "01_Members") { }
        public override GH_Exposure Exposure => GH_Exposure.primary;
        /// <summary>
        /// Indices 0–6 registered here are the indices SolveInstance reads, so reordering or
        /// inserting a parameter shifts every later GetData call. Each Optional flag targets the
        /// parameter added just before it.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Axis", "A", "Axis of member", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name for member", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddVectorParameter("Normal Vector", "V", "Vector representing normal for member", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "The member type for this member", GH_ParamAccess.item);
            pManager[3].Optional = true;
            pManager.AddIntegerParameter("Priority", "P", "Priority of the member", GH_ParamAccess.item);
            pManager[4].Optional = true;
            // The default is stored as the enum's integer value, so the component reads it back as
            // an int and casts it in SolveInstance.
            pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item, (int)XJustification.Center);
            pManager[5].Optional = true;
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item, (int)YJustification.Bottom);
            pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member", GH_ParamAccess.item);
        }
        /// <summary>
        /// Produces no output when the axis is missing or cannot become a segmented curve; every
        /// other input falls back to the local default below when unset.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve axis = null;
            string name = string.Empty;
            Vector3d? normal = null;
            GH_MemberType grasshopperMemberType = new GH_MemberType();
            int priority = 0;
            // These defaults match the ones registered for inputs 5 and 6, so an unconnected slot
            // and a fresh local give the same justification.
            int xIndex = (int) XJustification.Center;
            int yIndex = (int) YJustification.Bottom;

            if (!DA.GetData(0, ref axis))
                return;

            // Optional reads ignore the return value; an unconnected slot leaves the initial value
            // in place.
            DA.GetData(1, ref name);
            // With no vector supplied, normal stays null and the null-conditional below passes
            // null to the Member constructor.
            DA.GetData(2, ref normal);
            DA.GetData(3, ref grasshopperMemberType);
            DA.GetData(4, ref priority);
            DA.GetData(5, ref xIndex);
            DA.GetData(6, ref yIndex);

            // A curve whose converted form is not an ISegmentedCurve yields null from the 'as'
            // cast and is reported as an error rather than throwing.
            ISegmentedCurve analyticalCurve = axis.ToStudioCurve() as ISegmentedCurve;
            if (analyticalCurve == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provided curve cannot be converted to a member axis.");
                return;
            }

            // The integers are cast straight to the enums; for example an X input of 2 gives the
            // value the input description calls Right.
            Member member = new Member(analyticalCurve, name, normal?.ToStudioVector3d())
            {
                Priority = priority,
                XJustification = (XJustification) xIndex,
                YJustification = (YJustification) yIndex
            };
            // Falls back to Guid.Empty when no member type wrapper or value is present, so the
            // member keeps only a type id, not the type object.
            member.MemberTypeId = grasshopperMemberType?.Value?.Id ?? Guid.Empty;

            GH_Member result = new GH_Member(member);
            DA.SetData(0, result);
        }
        protected override Bitmap Icon => RenraNexGHResources.ConstructMember;
        /// <summary>
        /// Grasshopper identifies this component by this GUID in saved definitions, so changing it
        /// would leave existing files pointing to no component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("bd9b1ecc-7876-46a3-a003-7b56e843b2a7");
    }
}

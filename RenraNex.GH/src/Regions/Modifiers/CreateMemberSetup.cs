/*
 * Produces a MemberSetup for region members by starting from a duplicate of an optional template,
 * or from a new MemberSetup when none is given. It then overrides only the fields whose inputs
 * actually delivered data. Each GetData result is kept as a flag, and those flags gate every
 * assignment, so unconnected inputs leave the template's values untouched. Modifiers are appended
 * to the list the setup already holds rather than replacing it.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Structure;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.GH.Regions.Modifiers
{
    public class CreateMemberSetup : STUDIOLicensedComponent
    {
        public CreateMemberSetup() : base("Create Member Setup", "MSetup", "Create a region member setup", "RenraNex", "04_Regions") { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // All seven inputs are optional. Their order defines indices 0 to 6 used in
            // SolveInstance, and the template input and the modifiers input share the nickname
            // "M".
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member Setup to use as a template", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "MemberType", "MT", "MemberType", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Priority", "P", "Priority", GH_ParamAccess.item);
            pManager.AddVectorParameter("Normal", "N", "Member normal relative to the region plane", GH_ParamAccess.item);
            // The integers are cast straight to the justification enums, and no range check is
            // made in this component.
            pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item);
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifiers", "M", "Optional modifiers for the member setup", GH_ParamAccess.list);

            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member Setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These initial values only serve as ref targets. A value such as int.MinValue never
            // reaches the setup, because each assignment below runs only when its GetData call
            // succeeded.
            GH_MemberSetup input = new GH_MemberSetup();
            IMemberType inputMemberType = null;
            int inputPriority = int.MinValue;
            global::Rhino.Geometry.Vector3d inputNormal = global::Rhino.Geometry.Vector3d.Unset;
            int inputX = 1;
            int inputY = 0;
            List<GH_RegionMemberModifier> inputModifiers = new List<GH_RegionMemberModifier>();

            DA.GetData(0, ref input);
            bool hasMemberType = DA.GetData(1, ref inputMemberType);
            bool hasPriority = DA.GetData(2, ref inputPriority);
            bool hasNormal = DA.GetData(3, ref inputNormal);
            bool hasX = DA.GetData(4, ref inputX);
            bool hasY = DA.GetData(5, ref inputY);
            bool hasModifiers = DA.GetDataList(6, inputModifiers);

            // The code works on Duplicate of the template rather than on the incoming value
            // itself. A missing template or a null Value falls back to a new MemberSetup.
            MemberSetup setup = input?.Value?.Duplicate() ?? new MemberSetup();


            // Only the member type's Id is stored. A supplied but null member type is skipped,
            // like a missing one.
            if (hasMemberType && inputMemberType != null) setup.MemberTypeId = inputMemberType.Id;
            if (hasPriority) setup.Priority = inputPriority;
            if (hasNormal) setup.Normal = inputNormal.ToStudioVector3d();
            // An X input of 2 is cast to the XJustification with underlying value 2, which the
            // input description labels Right.
            if (hasX) setup.XJustification = (XJustification)inputX;
            if (hasY) setup.YJustification = (YJustification)inputY;
            // Modifiers are appended: a template already holding one modifier plus two connected
            // modifiers gives three.
            if (hasModifiers) setup.Modifiers.AddRange(inputModifiers.Select(m => m.Value));

            DA.SetData(0, new GH_MemberSetup(setup));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("8BB09862-138A-471D-8F47-C6D8EA3792A7");
    }
}

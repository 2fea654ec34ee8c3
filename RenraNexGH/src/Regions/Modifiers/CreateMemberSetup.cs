/*
 * Grasshopper component that builds a MemberSetup from an optional template and overrides only the
 * fields whose inputs carry data. All seven inputs are optional. SolveInstance records which
 * GetData calls succeeded and applies each value only when its flag is true, so an unconnected
 * input keeps the template's value, or the MemberSetup default when no template is given.
 * Modifiers from the list input are appended, and the result is output in a new GH_MemberSetup.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Regions.Modifiers
{
    /// <summary>
    /// Component for creating a RenraNex/CreateMemberSetup.
    /// </summary>
    public class CreateMemberSetup : STUDIOLicensedComponent
    {
        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public CreateMemberSetup() : base("Create Member Setup", "MSetup", "Create a region member setup", "RenraNex", "04_Regions") { }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <inheritdoc/>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member Setup to use as a template", GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "MemberType", "MT", "MemberType", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Priority", "P", "Priority", GH_ParamAccess.item);
            pManager.AddVectorParameter("Normal", "N", "Member normal relative to the region plane", GH_ParamAccess.item);
            pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item);
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifiers", "M", "Optional modifiers for the member setup", GH_ParamAccess.list);
            for (int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }
        }

        /// <inheritdoc/>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberSetup_Param(), "Member Setup", "M", "Member Setup", GH_ParamAccess.item);
        }

        /// <inheritdoc/>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_MemberSetup gH_MemberSetup = new GH_MemberSetup();
            IMemberType memberType = null;
            // These starting values only matter as GetData targets. Each is written to the setup
            // only when its has flag is true, so int.MinValue and Vector3d.Unset reach the result
            // only if supplied.
            int priority = int.MinValue;
            Rhino.Geometry.Vector3d normal = Rhino.Geometry.Vector3d.Unset;
            int xJustificationInt = 1;
            int yJustificationInt = 0;
            List<GH_RegionMemberModifier> gH_Modifiers = new List<GH_RegionMemberModifier>();

            DA.GetData(0, ref gH_MemberSetup);
            bool hasMemberType = DA.GetData(1, ref memberType);
            bool hasPriority = DA.GetData(2, ref priority);
            bool hasNormal = DA.GetData(3, ref normal);
            bool hasXJustification = DA.GetData(4, ref xJustificationInt);
            bool hasYJustification = DA.GetData(5, ref yJustificationInt);
            bool hasModifiers = DA.GetDataList(6, gH_Modifiers);

            // Uses the template's Duplicate() result when both the wrapper and its Value are
            // non-null, otherwise a new MemberSetup. All later assignments go to this object.
            var memberSetup = gH_MemberSetup?.Value?.Duplicate() ?? new MemberSetup();

            // The extra null check guards the read of Id even when GetData reported success.
            if (hasMemberType && memberType != null) memberSetup.MemberTypeId = memberType.Id;
            if (hasPriority) memberSetup.Priority = priority;
            if (hasNormal) memberSetup.Normal = normal.ToStudioVector3d();
            // The integer is cast directly, so an X input of 2 becomes (XJustification)2. The
            // input description's numbering therefore has to match the enum's values.
            if (hasXJustification) memberSetup.XJustification = (XJustification)xJustificationInt;
            if (hasYJustification) memberSetup.YJustification = (YJustification)yJustificationInt;

            if (hasModifiers)
            {
                // Appends each wrapper's Value after whatever the setup's Modifiers list already
                // holds, keeping their input order.
                memberSetup.Modifiers.AddRange(gH_Modifiers.Select(m => m.Value));
            }

            DA.SetData(0, new GH_MemberSetup(memberSetup));
        }

        /// <inheritdoc/>
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <inheritdoc/>
        public override System.Guid ComponentGuid => new System.Guid("8BB09862-138A-471D-8F47-C6D8EA3792A7");
    }
}

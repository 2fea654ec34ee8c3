/*
 * Grasshopper component that returns the members of a structure that satisfy a supplied condition.
 * SolveInstance reads the structure and a Member condition, calls the condition's Check on each
 * member in the structure's own order, and outputs the ones that pass, each wrapped in GH_Member.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.IO;
using RenraNex.Structures;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using GH_IO.Serialization;
using System.Linq;
using System.Drawing.Printing;
using GH_IO.Types;
using STUDIO.GH.Components;
using System.Drawing;
using System.DirectoryServices;
using RenraNex.Members;
using System.Security.Policy;
using System.Security.Cryptography;
using STUDIO.Core.Objects;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Comparers;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.Core;

namespace RenraNexGH.Structures.Utility
{
    public class FilterMembers_Component : STUDIOLicensedComponent
    {
        public FilterMembers_Component()
          : base("Filter Members", "Filter",
              "Filter members in a structure",
              "RenraNex", "05_Structures")
        { }

        /// <summary>
        /// Places the component in the third exposure group of the 05_Structures panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure to get object from", GH_ParamAccess.item);
            // The condition is generic over Member, so only conditions built for members fit this
            // input.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members", GH_ParamAccess.list);
        }
        /// <summary>
        /// Both inputs are required; a missing structure or condition ends the solve with no
        /// output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure structure = new GH_Structure();
            GH_Condition<Member> condition = new GH_Condition<Member>();
            if (!DA.GetData(0, ref structure)) { return; }
            if (!DA.GetData(1, ref condition)) { return; }

            var cond = condition.Value;
            // Members whose Check returns true are kept in their original order; when none pass,
            // an empty list is output.
            var members = structure.Value.Members.Where(m => cond.Check(m)).ToList();
            // Each kept member gets its own GH_Member wrapper, so output indices match the
            // filtered list.
            DA.SetDataList(0, members.Select(m => new GH_Member(m)));
        }
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Keep this GUID fixed so saved definitions still find the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("97354526-32EA-4D8D-BBF7-0F7FDAFD9956");
    }
}

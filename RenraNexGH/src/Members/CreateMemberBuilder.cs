/*
 * Builds a MemberBuilder from up to five optional inputs as a Grasshopper component.
 * RegisterInputParams fixes the input order and defaults, and SolveInstance reads the inputs by
 * index in that same order. It then fills a MemberBuilder and outputs it wrapped in
 * GH_MemberBuilder. A missing member type gives an empty Guid, and an unset normal gives no
 * normal.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;

using Rhino.Geometry;

using STUDIO.GH.Components;
using STUDIO.Core.Utility.Extensions;
using STUDIO.RhinoCommon.Extensions;

using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Data;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNexGH.Members
{
    public class CreateMemberBuilder : STUDIOLicensedComponent
    {
        public CreateMemberBuilder() : base("Create Member Builder", "MemBld", "Create a member builder", "RenraNex", "01_Members") { }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "MemberType", "MT", "MemberType", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Priority", "P", "Priority", GH_ParamAccess.item, 0);
            // Vector3d.Unset marks "no normal"; SolveInstance turns it into null instead of a
            // vector.
            pManager.AddVectorParameter("Normal", "N", "Normal", GH_ParamAccess.item, Vector3d.Unset);
            // SolveInstance casts the integer straight to XJustification, so 2 becomes
            // (XJustification)2 with no lookup.
            pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item, 0);

            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberBuilder_Param(), "MemberBuilder", "M", "MemberBuilder", GH_ParamAccess.item);
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies saved instances of this component by this Guid, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8BB09862-138A-471D-8F47-C6D8EA3792A7");

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These locals start at the same defaults as the registered inputs. An input left
            // empty, whose GetData result is discarded, keeps these values.
            IMemberType memberType = default;
            int priority = default;
            Vector3d normal = Vector3d.Unset;
            int xJust = 1;
            int yJust = 0;

            _ = DA.GetData(0, ref memberType);
            _ = DA.GetData(1, ref priority);
            _ = DA.GetData(2, ref normal);
            _ = DA.GetData(3, ref xJust);
            _ = DA.GetData(4, ref yJust);

            MemberBuilder memberBuilder = new MemberBuilder
            {
                MemberTypeId = memberType?.Id ?? Guid.Empty,
                Priority = priority,
                Normal = normal == Vector3d.Unset ? null : normal.ToStudioVector3d(),
                XJustification = (XJustification)xJust,
                YJustification = (YJustification)yJust
            };

            // Output index 0 is the MemberBuilder parameter registered above.
            _ = DA.SetData(0, new GH_MemberBuilder(memberBuilder));
        }
    }
}

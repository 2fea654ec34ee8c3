/*
 * Builds a MemberNamingSchemeGroup from a member condition, a name prefix, two sorting directions
 * and a flag for combining like members, and outputs it wrapped as GH_MemberNamingSchemeGroup.
 * Only the condition is required; the other inputs fall back to defaults set at registration or in
 * SolveInstance. The sorting vectors are cut down to their X and Y parts before being handed on.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Geometry;
using STUDIO.GH.Units;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Members.Helpers.Naming;
using System;
using GH_IO.Serialization;

namespace RenraNexGH.Members.Naming
{
    /// <summary>
    /// Derives from GH_Component directly, unlike the other components here, which derive from
    /// STUDIOLicensedComponent.
    /// </summary>
    public class CreateMemberNamingSchemeGroup_Component : GH_Component
    {
        public CreateMemberNamingSchemeGroup_Component() : base(
            name: "Create Member Naming Scheme Group",
            nickname: "MemNSG",
            description: "Create a group/setup for a naming scheme",
            category: "RenraNex",
            subCategory: "01_Members")
        { }

        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);

            pManager.AddTextParameter("Prefix", "P", "Prefix", GH_ParamAccess.item, string.Empty);

            pManager.AddVectorParameter("Primary Sorting Direction", "PS", "Primary sorting direction relative to assembly plane (only X and Y considered)", GH_ParamAccess.item);
            // The Optional flags are set by index, so these indices and the GetData indices in
            // SolveInstance must follow the registration order.
            pManager[2].Optional = true;

            pManager.AddVectorParameter("Secondary Sorting Direction", "SS", "Secondary sorting direction relative to assembly plane (only X and Y considered)", GH_ParamAccess.item);
            pManager[3].Optional = true;

            pManager.AddBooleanParameter("Combine Like Member", "C", "Like Members use same name", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new MemberNamingSchemeGroup_Param(), "Member Naming Scheme Group", "G", "Member naming scheme group", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<Member> gH_ConditionGoo = new GH_Condition<Member>();
            var prefix = string.Empty;
            var primaryDirection = new Rhino.Geometry.Vector3d(1, 0, 0);
            var secondaryDirection = new Rhino.Geometry.Vector3d(0, -1, 0);
            var combineSimilar = false;

            // Without a condition, the method returns before SetData and no group is output.
            if (!DA.GetData(0, ref gH_ConditionGoo)) return;

            // These return values are ignored. GetData only overwrites the variable when it reads
            // data, so absent sorting vectors keep the defaults set above.
            DA.GetData(1, ref prefix);
            DA.GetData(2, ref primaryDirection);
            DA.GetData(3, ref secondaryDirection);
            DA.GetData(4, ref combineSimilar);

            // Z is dropped, so (1, 2, 5) becomes (1, 2) and a vertical vector such as (0, 0, 1)
            // ends up as (0, 0).
            var primaryDirection2d = new Vector2d(primaryDirection.X, primaryDirection.Y);
            var secondaryDirection2d = new Vector2d(secondaryDirection.X, secondaryDirection.Y);

            MemberNamingSchemeGroup namingScheme = new MemberNamingSchemeGroup(gH_ConditionGoo.Value,
                                                                                      prefix,
                                                                                      primaryDirection2d,
                                                                                      secondaryDirection2d,
                                                                                      combineSimilar);
            DA.SetData(0, new GH_MemberNamingSchemeGroup(namingScheme));
        }

        protected override System.Drawing.Bitmap Icon => null;

        public override Guid ComponentGuid => new Guid("FEA4F1B2-DAA7-4B3A-B83F-514B08A7057F");
    }
}

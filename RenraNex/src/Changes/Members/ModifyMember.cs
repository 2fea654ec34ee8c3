/*
 * Writes onto a member each property of the change that is not null, and leaves everything else as
 * it was. Setting MemberType also registers its id in the owning structure's MemberTypeIds when it
 * is missing there.
 */
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Changes;
using STUDIO.Core.Geometry;
using STUDIO.Core.Logging;
using System;

namespace RenraNex.Changes.Members
{
    /// <summary>
    /// Change the Component of a Member.
    /// </summary>
    public class ModifyMember : Change<Member>
    {
        public IMemberType MemberType { get; set; }
        public Vector3d Normal { get; set; }
        public int? Priority { get; set; }
        public string Name { get; set; }
        public XJustification? XJustification { get; set; }
        public YJustification? YJustification { get; set; }

        public override void Apply(Member member)
        {
            if (MemberType != null)
            {
                member.MemberTypeId = MemberType.Id;
                // A member with no structure only gets its type id; no registration happens.
                if (member.Structure != null && !member.Structure.MemberTypeIds.Contains(MemberType.Id))
                {
                    member.Structure.MemberTypeIds.Add(MemberType.Id);
                }
            }
            // Only the first axis segment receives the normal; any further segments keep theirs.
            if (Normal != null)
            {
                member.Axis.Segments[0].Normal = Normal.Duplicate();
            }
            if (Priority != null)
            {
                member.Priority = (int)Priority;
            }
            if (Name != null)
            {
                member.Name = Name;
            }
            if (XJustification != null)
            {
                member.XJustification = (XJustification) XJustification;
            }
            if (YJustification != null)
            {
                member.YJustification = (YJustification) YJustification;
            }
        }
    }
}

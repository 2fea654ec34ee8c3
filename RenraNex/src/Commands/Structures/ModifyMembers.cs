/*
 * Replaces members in one structure with the given ones and regenerates the structure. Before
 * replacing, it makes sure every member's type is both a project asset and listed on the
 * structure. The result of the regeneration is the command's result.
 */
using RenraNex.Changes.Structures;
using RenraNex.Commands.Utilities;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Commands.Structures
{
    [Serializable]
    [JsonDerivedType(typeof(ModifyMembers), "RenraNex.Commands.Structures.ModifyMembers")]
    public class ModifyMembers : StructureReplacingCommandBase
    {
        /// <summary>
        /// Each member's MemberTypeId decides which type must be registered.
        /// </summary>
        public System.Collections.Generic.List<Member> ModifiedMembers { get; set; }

        public ModifyMembers(Guid structureId, System.Collections.Generic.List<Member> modifiedMembers)
            : base(structureId)
        {
            ModifiedMembers = modifiedMembers;
        }

        protected override bool ModifyStructure(Structure newStructure)
        {
            foreach (var member in ModifiedMembers)
            {
                // A type the project lacks is fetched from TypeLibrary.Instance and added as a
                // project asset. The structure then refers only to types the project holds.
                if (!RenraNexProject.ActiveProject.MemberTypes.TryGet(member.MemberTypeId, out var memberType))
                {
                    memberType = TypeLibrary.Instance.MemberTypes.Get(member.MemberTypeId);
                    RenraNexProject.ActiveProject.AddAsset<IMemberType>(memberType);
                }
                // Each type id is added to the structure once. For example, three members of the
                // same type add a single id.
                if (!newStructure.MemberTypeIds.Contains(member.MemberTypeId))
                {
                    newStructure.MemberTypeIds.Add(member.MemberTypeId);
                }
            }

            // ReplaceMembers receives each member's Duplicate() result, not the objects stored in
            // ModifiedMembers.
            ReplaceMembers.Execute(newStructure, ModifiedMembers.Select(m => m.Duplicate()));
            // Regenerate decides whether the change succeeds.
            return newStructure.Regenerate();
        }
    }
}

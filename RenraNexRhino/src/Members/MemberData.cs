/*
 * Attaches a structural member to a Rhino object as user data, keeping only its member and
 * structure ids plus a display detail level. The Member property looks the member up in the active
 * project's structures on every read, so the data follows project edits. When that lookup fails,
 * it falls back to _storedMember. Write and Read persist the ids and detail level through an
 * archivable dictionary, and duplication copies them along with a duplicate of any stored member.
 */
using System;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Collections;
using Rhino.FileIO;

using RenraNex.Members;

using RenraNex.Rhino.Core.Visualization;
using RenraNex.Projects;

namespace RenraNexRhino.Members
{
    /// <summary>
    /// The fixed Guid identifies this user data type in saved files, so it must stay the same for
    /// existing files to load.
    /// </summary>
    [Guid("0ad5b6f9-0054-4825-a6ff-2c2dc893ee57")]
    public class MemberData : UserData
    {
        public override string Description => $"MemberData: {MemberId}";

        internal Guid MemberId { get; set; }
        internal Guid StructureId { get; set; }

        public Member Member
        {
            get
            {
                // Both lookups must succeed; if the structure or the member is missing, the result
                // is _storedMember, which may be null.
                if (RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var structure) && structure.Members.TryGet(MemberId, out var member))
                { return member; }
                else { return _storedMember; }
            }
        }
        //This is only here to support serialization
        internal Member _storedMember { get; set; }
        public MemberDetailLevel DetailLevel { get; set; } = MemberDetailLevel.Detailed;

        //Required for serialization
        public MemberData() { }

        public MemberData(Member member)
        {
            MemberId = member.Id;
            StructureId = member.Structure.Id;
            // New member objects always start at the detailed display level.
            DetailLevel = MemberDetailLevel.Detailed;
        }

        public MemberObject CreateMemberObject() => new MemberObject(this);

        public override string ToString()
            => $"{Member.MemberType}: {Member.Name}";

        protected override void OnDuplicate(UserData source)
        {
            var data = source as MemberData;
            if (data != null)
            {
                MemberId = data.MemberId;
                StructureId = data.StructureId;
                // The stored member is duplicated so the copy and the source do not share one
                // instance.
                _storedMember = data._storedMember?.Duplicate();
                DetailLevel = data.DetailLevel;
            }
        }

        /// <summary>
        /// User data whose member resolves to null is dropped when the document is saved.
        /// </summary>
        public override bool ShouldWrite
        { get { if (Member != null) return true; else return false; } }

        protected override bool Read(BinaryArchiveReader archive)
        {
            var dictionary = archive.ReadDictionary();
            // Unlike DetailLevel, both ids are required and have no default when absent.
            MemberId = Guid.Parse(dictionary["MemberId"].ToString());
            StructureId = Guid.Parse(dictionary["StructureId"].ToString());

            // Archives written without a DetailLevel entry load at the Detailed level.
            if (dictionary.ContainsKey("DetailLevel"))
                DetailLevel = (MemberDetailLevel)Enum.Parse(typeof(MemberDetailLevel), dictionary["DetailLevel"].ToString());
            else DetailLevel = MemberDetailLevel.Detailed;

            return !archive.ReadErrorOccured;
        }

        protected override bool Write(BinaryArchiveWriter archive)
        {
            var dictionary = new ArchivableDictionary(1, "MemberData");
            // Only ids and detail level are saved; the member must be found again in the project
            // after loading.
            dictionary.Set("MemberId", MemberId);
            dictionary.Set("StructureId", StructureId);
            dictionary.Set("DetailLevel", DetailLevel.ToString());
            archive.WriteDictionary(dictionary);
            return !archive.WriteErrorOccured;
        }


    }
}

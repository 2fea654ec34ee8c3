using RenraNex.Members;
using RenraNex.Projects;

namespace RenraNexRhino.Data
{
    /// <summary>
    /// A class that represents a Rhino UserData object used to store RenraNex data about a RhinoObject representing a RenraNex Member.
    /// </summary>
    [System.Runtime.InteropServices.Guid("0ad5b6f9-0054-4825-a6ff-2c2dc893ee57")]
    public class MemberData : RenraNexUserData<Member>
    {
        /// <summary>
        /// Creates an instance of an empty <see cref="MemberData"/>.
        /// </summary>
        public MemberData() : base()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="MemberData"/>.
        /// </summary>
        /// <param name="member"><see cref="Member"/> of data.</param>
        public MemberData(Member member) : base(member, member.StructureId)
        {
        }

        /// <summary>
        /// Finds the member inside its structure; both ids must exist in the project.
        /// </summary>
        protected override Member GetProjectObject(RenraNexProject project)
        {
            return project.Structures[StructureId].Members[RenraNexObjectId];
        }
    }
}

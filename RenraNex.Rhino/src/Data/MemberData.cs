using STUDIO.RhinoCommon.Extensions;
using STUDIO.UI.RhinoUserData;
using Rhino.DocObjects;
using Rhino.Runtime.InteropWrappers;
using RenraNex.Members;
using RenraNex.Projects;

namespace RenraNex.Rhino.Data
{
    [System.Runtime.InteropServices.GuidAttribute("0ad5b6f9-0054-4825-a6ff-2c2dc893ee57")] // This is very important! This guid is attached to the Rhino objects. Do NOT change this. 
    public class MemberData : RenraNexUserData<Member>
    {
        public MemberData()
        {

        }

        public MemberData(Member member) : base(member, member.StructureId)
        {
        }

        protected override Member GetProjectObject(RenraNexProject project)
        {
            var structure = project.Structures[StructureId];
            return structure.Members[RenraNexObjectId];
        }
    }
}

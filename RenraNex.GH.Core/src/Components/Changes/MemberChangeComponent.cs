/*
 * Specializes the generic change component for Member objects. It labels the handled object
 * "Member" with nickname "M" and supplies the copy hook by calling Member.Duplicate, leaving the
 * rest of the change workflow to ChangeComponent.
 */
using GH_IO.Serialization;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using STUDIO.GH.Components.Changes;
using System.Windows.Forms;

namespace RenraNex.GH.Core.Components.Changes
{
    public abstract class MemberChangeComponent : ChangeComponent<Member, GH_Member, Member_Param>
    {
        protected override string ObjectName => "Member";
        protected override string ObjectNickname => "M";
        protected override string ObjectDescription => "Member";

        protected MemberChangeComponent(string name, string nickname, string description, string category, string subcategory) : base(name, nickname, description, category, subcategory)
        {
        }

        protected override Member DuplicateObject(Member original) => original.Duplicate();
    }
}

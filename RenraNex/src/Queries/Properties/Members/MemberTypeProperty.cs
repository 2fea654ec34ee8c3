/*
 * Lets property paths read a member's IMemberType, which is published under the display name
 * "Member Type", with a space.
 */
using STUDIO.Core.DataStructures.PropertyPaths;
using RenraNex.Members;
using System;

namespace RenraNex.Queries.Properties.Members
{
    public class MemberTypeProperty : PropertyBase<Member, IMemberType>
    {
        public override string Name => "Member Type";
        public override IMemberType Get(Member obj)
        {
            return obj.MemberType;
        }
    }
}

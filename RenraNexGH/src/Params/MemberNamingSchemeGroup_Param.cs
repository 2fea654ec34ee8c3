/*
 * Subclasses the core MemberNamingSchemeGroup_Param under this namespace without adding any
 * members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNexGH.Params
{
    public class MemberNamingSchemeGroup_Param : RenraNex.GH.Core.Params.MemberNamingSchemeGroup_Param
    {
        public MemberNamingSchemeGroup_Param() { }
    }
}

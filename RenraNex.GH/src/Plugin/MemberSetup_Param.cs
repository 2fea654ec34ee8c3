/*
 * Re-exposes the core MemberSetup_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class MemberSetup_Param : RenraNex.GH.Core.Params.MemberSetup_Param
    {
    }
}

/*
 * Re-exposes the core MemberType_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class MemberType_Param : RenraNex.GH.Core.Params.MemberType_Param
    {
    }
}

/*
 * Re-exposes the core Member_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class Member_Param : RenraNex.GH.Core.Params.Member_Param
    {
    }
}

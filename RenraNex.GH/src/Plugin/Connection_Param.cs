/*
 * Re-exposes the core Connection_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class Connection_Param : RenraNex.GH.Core.Params.Connection_Param
    {

    }
}

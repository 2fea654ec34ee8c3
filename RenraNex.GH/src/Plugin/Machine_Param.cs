/*
 * Re-exposes the core Machine_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class Machine_Param : RenraNex.GH.Core.Params.Machine_Param
    {
    }
}

/*
 * Re-exposes the core Assembly_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class Assembly_Param : RenraNex.GH.Core.Params.Assembly_Param
    {
    }
}

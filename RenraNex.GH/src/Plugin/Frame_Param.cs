/*
 * Re-exposes the core Frame_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class Frame_Param : RenraNex.GH.Core.Params.Frame_Param
    {
    }
}

/*
 * Re-exposes the core Guid_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class Guid_Param : RenraNex.GH.Core.Params.Guid_Param
    {
    }
}

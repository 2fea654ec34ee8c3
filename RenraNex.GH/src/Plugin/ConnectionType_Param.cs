/*
 * Re-exposes the core ConnectionType_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class ConnectionType_Param : RenraNex.GH.Core.Params.ConnectionType_Param
    {
    }
}

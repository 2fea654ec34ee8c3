/*
 * Re-exposes the core EdgeStrategy_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class EdgeStrategy_Param : RenraNex.GH.Core.Params.EdgeStrategy_Param
    {
    }
}

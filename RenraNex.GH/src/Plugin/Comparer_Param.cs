/*
 * Re-exposes the core Comparer_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class Comparer_Param : RenraNex.GH.Core.Params.Comparer_Param
    {
    }
}

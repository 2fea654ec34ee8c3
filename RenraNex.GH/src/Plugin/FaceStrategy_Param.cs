/*
 * Re-exposes the core FaceStrategy_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class FaceStrategy_Param : RenraNex.GH.Core.Params.FaceStrategy_Param
    {
    }
}

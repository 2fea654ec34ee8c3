/*
 * Re-exposes the core MemberTransform_Param in the plugin namespace, adding no members.
 */
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Plugin
{
    public class MemberTransform_Param : RenraNex.GH.Core.Params.MemberTransform_Param
    {
    }
}

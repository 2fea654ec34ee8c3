/*
 * Exposes the core EdgeSetup_Param under this plugin's namespace and adds no behaviour.
 */
namespace RenraNexGH.Params
{
    public class EdgeSetup_Param : RenraNex.GH.Core.Params.EdgeSetup_Param
    {
    }
}

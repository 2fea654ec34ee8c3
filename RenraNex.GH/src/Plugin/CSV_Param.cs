/*
 * Subclass of the shared STUDIO CSV parameter that only swaps in the RenraNex red icon; its
 * constructor just calls the base.
 */
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.CSV;
using Grasshopper.Kernel.Parameters.Hints;

namespace RenraNex.GH.Plugin
{
    public class CSV_Param : STUDIO.GH.Params.CSV_Param
    {
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public CSV_Param() : base()
        {
        }

    }
}

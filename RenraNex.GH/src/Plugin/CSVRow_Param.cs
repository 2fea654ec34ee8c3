/*
 * Subclass of the shared STUDIO CSV row parameter whose only change is the RenraNex red icon; the
 * empty constructor defers to the base constructor.
 */
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using STUDIO.Core.CSV;
using System.Drawing;

namespace RenraNex.GH.Plugin
{
    public class CSVRow_Param : STUDIO.GH.Params.CSVRow_Param
    {
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public CSVRow_Param() : base()
        {
        }
    }
}

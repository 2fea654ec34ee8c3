/*
 * Item-access parameter for edge strategies. It derives straight from GH_Param rather than a
 * persistent parameter, so it stores no local value and only carries data from its sources.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace RenraNex.GH.Core.Params
{
    public class EdgeStrategy_Param : GH_Param<GH_EdgeStrategy>
    {
        
        public EdgeStrategy_Param() : base("EdgeStrategy", "ES", "EdgeStrategy", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public override Guid ComponentGuid => new Guid("84d3e21b-f64c-46b3-af6d-10cf95d0e42c");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}

using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// The name and description include T's short type name, for example "Comparer&lt;Member&gt;"
    /// when T is Member.
    /// </summary>
    public class Comparer_Param<T> : GH_Param<GH_Comparer<T>>
    {
        public Comparer_Param() : base("Comparer<" + typeof(T).Name+ ">", "Comp", "Comparer for " + typeof(T).Name, "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// The GUID is fixed for every T, so all closed versions of this generic type share one
        /// component identity.
        /// </summary>
        public override Guid ComponentGuid => new Guid("66720a0d-ac04-4351-a8b6-fdcfa99fade5");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}

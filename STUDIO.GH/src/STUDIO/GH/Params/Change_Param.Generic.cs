/*
 * Registers a generic Grasshopper parameter holding GH_Change<T> items under RenraNex 00_Params,
 * with its name and description built from the type argument.
 */
using System;
using Grasshopper.Kernel;

namespace STUDIO.GH.Params
{
    public class Change_Param<T> : GH_Param<GH_Change<T>>
    {
        /// <summary>
        /// typeof(T).Name gives the short type name, so T = double yields the name
        /// "Change&lt;Double&gt;".
        /// </summary>
        public Change_Param() : base(
            $"Change<{typeof(T).Name}>",
            "CH",
            $"Change for {typeof(T).Name}",
            "RenraNex",
            "00_Params",
            GH_ParamAccess.item)
        { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new("b651f80d-1304-414c-b180-db17617e929f");
        protected override System.Drawing.Bitmap Icon => null;
    }
}

/*
 * Registers a generic Grasshopper parameter holding GH_Condition<T> items under RenraNex
 * 00_Params, with its name and description built from the type argument.
 */
using System;
using Grasshopper.Kernel;

namespace STUDIO.GH.Params
{
    public class Condition_Param<T> : GH_Param<GH_Condition<T>>
    {
        /// <summary>
        /// typeof(T).Name gives the short type name, so T = int yields the name
        /// "Condition&lt;Int32&gt;".
        /// </summary>
        public Condition_Param() : base(
            $"Condition<{typeof(T).Name}>",
            "Cond",
            $"Condition for {typeof(T).Name}",
            "RenraNex",
            "00_Params",
            GH_ParamAccess.item)
        { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        public override Guid ComponentGuid => new("d2f16fd5-6c61-4524-983a-7dc571cf04e3");
        protected override System.Drawing.Bitmap Icon => null;
    }
}

/*
 * Grasshopper parameter that carries typed conditions for T. Its name and description are built
 * from T's simple type name; for T = Member, for example, the name is Condition<Member>. Every
 * closed version of this generic class returns the same fixed ComponentGuid.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using System;
using System.Drawing;

namespace RenraNexGH.Params
{
    /// <summary>
    /// Provides a Grasshopper parameter for working with conditions.
    /// </summary>
    public class Condition_Param<T> : GH_Param<GH_Condition<T>>
    {
        public Condition_Param() : base($"Condition<{typeof(T).Name}>", 
            "Cond", 
            $"Condition for {typeof(T).Name}", 
            "RenraNex", 
            "00_Params", 
            GH_ParamAccess.item) { }

        /// <summary>
        /// Places the parameter in the fourth exposure group of the 00_Params panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public override Guid ComponentGuid => new Guid("2f6dd77f-7723-451b-bb2d-83b605620123");

        protected override Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;
    }

}

/*
 * Declares Grasshopper parameters for conditions: Condition_Param holds untyped GH_Condition items
 * and Condition_Param<T> holds GH_Condition<T>, whose casts let the typed and untyped forms
 * convert into each other. Both are item-access params in RenraNex 00_Params with the quarternary
 * band and the red icon.
 */
using System;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings;
using STUDIO.Core.Geometry.Layout;
using STUDIO.RhinoCommon.Converters;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params.Utilities;
using RH = Rhino;


namespace RenraNex.GH.Core.Params
{
    public class Condition_Param : GH_Param<GH_Condition>
    {
        public Condition_Param() : base("Condition", "Cond", "Condition", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public override Guid ComponentGuid => new Guid("2f6dd77f-7723-451b-bb2d-83b605620123");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }

    public class Condition_Param<T> : GH_Param<GH_Condition<T>>
    {
        /// <summary>
        /// The display name embeds the short type name, for example "Condition&lt;String&gt;" when
        /// T is string.
        /// </summary>
        public Condition_Param() : base($"Condition<{typeof(T).Name}>", "Cond",$"Condition for {typeof(T).Name}", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public override Guid ComponentGuid => new Guid("D2F16FD5-6C61-4524-983A-7DC571CF04E3");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}

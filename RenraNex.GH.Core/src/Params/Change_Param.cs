/*
 * Declares two Grasshopper parameters for changes: one for untyped GH_Change items, and a generic
 * one whose name and description are built from the type argument's name. Both use item access,
 * the RenraNex 00_Params subcategory, the quarternary band and the red icon, so they sit together
 * with the other RenraNex params.
 */
using System;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using STUDIO.Core.Drawings;
using STUDIO.Core.Geometry.Layout;
using STUDIO.RhinoCommon.Converters;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params.Utilities;
using STUDIO.Core.Changes.Abstractions;
using RH = Rhino;


namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Parameter for non-generic GH_Change items, sharing the category, exposure and icon of the
    /// other RenraNex params.
    /// </summary>
    public class Change_Param : GH_Param<GH_Change>
    {
        public Change_Param() : base("Change", "CH", "Change", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public override Guid ComponentGuid => new Guid("B8588DCC-1702-4C01-85A8-557A1AC99E55");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }

    public class Change_Param<T> : GH_Param<GH_Change<T>>
    {
        /// <summary>
        /// typeof(T).Name drops the namespace and any generic arguments, so T = string gives
        /// "Change&lt;String&gt;" and T = List&lt;int&gt; gives "Change&lt;List`1&gt;".
        /// </summary>
        public Change_Param() : base($"Change<{typeof(T).Name}>", "CH",$"Change for {typeof(T).Name}", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public override Guid ComponentGuid => new Guid("B651F80D-1304-414C-B180-DB17617E929F");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}

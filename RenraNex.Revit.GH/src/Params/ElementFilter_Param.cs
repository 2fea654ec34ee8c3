/*
 * Hidden Grasshopper parameter type that carries GH_ElementFilter values, listed under
 * RenraNex.Revit > Params with the shared red icon.
 */
using Autodesk.Revit.DB;
using Grasshopper.Kernel;
using Rhino.Collections;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNex.Revit.GH.Params
{
    public class ElementFilter_Param : GH_Param<GH_ElementFilter>
    {
        public ElementFilter_Param() : base(new GH_InstanceDescription(
       "Element Filter", "Element Filter", "Revit ElementFilter wrapper", "RenraNex.Revit", "Params"))
        { }

        /// <summary>
        /// Grasshopper uses this fixed GUID to match saved definitions to this parameter type.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8b8429c1-bf94-4d09-9a8d-0f5e7a3f4c61");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Hidden keeps it off the toolbar.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}

/*
 * Hidden Grasshopper parameter type carrying GH_Element values, the same wrapper
 * AddStructureToRevit uses for its output list.
 */
using Grasshopper.Kernel;
using Rhino.Collections;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNex.Revit.GH.Params
{
    public class Element_Param : GH_Param<GH_Element>
    {
        public Element_Param() : base(new GH_InstanceDescription(
       "Element", "Element", "Revit Element wrapper", "RenraNex.Revit", "Params"))
        { }

        /// <summary>
        /// Grasshopper uses this fixed GUID to match saved definitions to this parameter type.
        /// </summary>
        public override Guid ComponentGuid => new Guid("a2802aea-5ffc-4f95-bf72-1d5dd6a2b278");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.hidden;
    }
}

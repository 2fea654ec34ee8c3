using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Params.Base;
using System;
using System.ComponentModel.Design;

namespace STUDIO.GH.Drawings
{
    /// <summary>
    /// Carries a single ElementStyle value per item. Its palette tab and group match the other
    /// RenraNex params.
    /// </summary>
    public class ElementStyle_Param : GH_Param<GH_ElementStyle>
    {
        public ElementStyle_Param() : base("ElementStyle", "ES", "Element Style", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }
        /// <summary>
        /// The GUID identifies this param in saved definitions. Changing it stops old files from
        /// finding the param.
        /// </summary>
        public override Guid ComponentGuid { get => new Guid("4b499221-a60c-4af1-83fc-408a5643068c"); }
    }
}

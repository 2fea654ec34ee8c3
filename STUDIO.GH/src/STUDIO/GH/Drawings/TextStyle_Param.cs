/*
 * Grasshopper param that carries one GH_TextStyle per item, listed in the same palette tab and
 * group as the drawing and style params.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params.Base;
using System;

namespace STUDIO.GH.Drawings
{
    public class TextStyle_Param : GH_Param<GH_TextStyle>
    {
        public TextStyle_Param() : base("TextStyle", "TS", "Text Style", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }
        public override Guid ComponentGuid { get => new Guid("5298af3c-30fa-415c-add1-46f664ac348a"); }
    }
}

/*
 * Wraps a LayoutSetup as Grasshopper goo, valid when a setup is held; Duplicate wraps the result
 * of LayoutSetup.Duplicate() and ToString forwards to the setup.
 */
using Grasshopper.Kernel.Types;
using STUDIO.Core.Drawings;
using STUDIO.Core.Geometry.Layout;
using STUDIO.Core.Properties.DataStructures;
using STUDIO.Core.Properties.Tables;
using STUDIO.RhinoCommon.Drawings;
using RH = Rhino;


namespace RenraNex.GH.Core.Params
{
    public class GH_LayoutSetup : GH_Goo<LayoutSetup>
    {
        /// <summary>
        /// IsValid only checks for null, so a LayoutSetup with empty contents still counts as
        /// valid.
        /// </summary>
        public override bool IsValid => Value != null;
        public override string TypeName => "Layout Setup";
        public override string TypeDescription => "Setup for a layout to be drawn";

        public GH_LayoutSetup() { }

        public GH_LayoutSetup(LayoutSetup layoutSetup)
        {
            Value = layoutSetup;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_LayoutSetup(Value.Duplicate());
        }      
        
        public override string ToString()
        {
            return Value.ToString();
        }
    }
}

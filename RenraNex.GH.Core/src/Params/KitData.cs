/*
 * Wraps KitData values as Grasshopper goo so they can travel along component wires. KitData_Param
 * is the parameter type holding them, one item at a time, under the RenraNex 00_Params tab.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Components;
using RenraNex.GH.Core.Resources;
using RenraNex.Stud.IO.Export.Ordering.State;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class GH_KitData : GH_Goo<KitData>
    {
        /// <summary>
        /// A wrapper built with the parameterless constructor has no KitData and therefore reports
        /// itself as invalid.
        /// </summary>
        public override bool IsValid => Value != null;

        public override string TypeName => "Kit Data";

        public override string TypeDescription => "Kit Data";
        public GH_KitData() { }
        public GH_KitData(KitData kitData)
        {
            Value = kitData;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_KitData(Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    public class KitData_Param : GH_Param<GH_KitData>
    {

        public KitData_Param() : base("KitData", "Kit", "Kit Data", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Grasshopper identifies this parameter by this GUID in saved definitions, so changing it
        /// stops existing files from resolving it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("c9e7efcd-cf84-4cd3-914b-744f2973bbd6");

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }


}

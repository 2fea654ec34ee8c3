/*
 * Exposes a Grasshopper component that turns one text key into a HasAttributeKey condition and
 * sends it out wrapped in a GH_Condition. Each solve reads the key, builds a new condition from it
 * and sets output 0. No state is kept between solves.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;


using STUDIO.Core.Conditions.IAttributables;
using STUDIO.GH.Params;
using STUDIO.GH.Components;

namespace RenraNex.GH.Conditions.IAttributables
{
    public class HasAttributeKey_Component : STUDIOLicensedComponent
    {

        public HasAttributeKey_Component()
          : base("(IAttributable) Has Attribute Key", "Key", "Condition that checks whether an object with attributes has an attribute with a given key",
            "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Item access makes the component run once per key when a list or tree of keys is
            // connected, so each key yields its own condition.
            pManager.AddTextParameter("Key", "K", "Attribute key", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string key = string.Empty;
            // When no key is collected, the method leaves before building anything, and the output
            // stays empty for this iteration.
            if (!DA.GetData(0, ref key)) return;

            HasAttributeKey cond = new HasAttributeKey(key);

            DA.SetData(0, new STUDIO.GH.Params.GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("7268B0AB-7D26-4B6A-928C-CE69F931A248");
    }
}

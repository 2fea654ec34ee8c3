/*
 * Takes one layout setup per solution together with parallel lists of user attribute keys and
 * values, and pairs the keys and values by index. It applies each pair to the result of Duplicate
 * on the incoming setup and outputs that as a new GH_LayoutSetup. Mismatched list lengths stop the
 * solution with an error message and no output. Any exception raised while duplicating or adding
 * also ends it with an error message and no output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

using STUDIO.GH.Components;

namespace RenraNexGH.Drawing
{
    /// <summary>
    /// Adds key:value pairs to a copy of a Layout Setup.
    /// </summary>
    public class AddUserAttributeToLayoutSetup_Component : STUDIOLicensedComponent
    {
        public AddUserAttributeToLayoutSetup_Component() : base("Add User Attribute To Layout Setup", "AddAttr", "Add user attributes to a layout setup", "RenraNex", "07_Drawing")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Item access means Grasshopper runs SolveInstance once per incoming layout setup,
            // reusing the full key and value lists each time.
            pManager.AddParameter(new LayoutSetup_Param(), "LayoutSetups", "LS", "Layout Setups to export", GH_ParamAccess.item);
            pManager.AddTextParameter("UserAttributeKeys", "K", "Keys of user attributes to add to layour", GH_ParamAccess.list);
            pManager[1].Optional = true;
            pManager.AddTextParameter("UserAttributeValues", "V", "Values of user attributes to add to layour", GH_ParamAccess.list);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new LayoutSetup_Param(), "LayoutSetup", "LS", "Layout Setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_LayoutSetup ghLayoutSetup = null;
            var kKeys = new List<string>();
            var kValues = new List<string>();

            // Without a layout setup the solution ends quietly. The key and value inputs are
            // optional, so when both are absent the lists stay empty, pass the count check and add
            // nothing.
            if (!DA.GetData(0, ref ghLayoutSetup)) return;
            DA.GetDataList(1, kKeys);
            DA.GetDataList(2, kValues);

            // Keys and values pair by position, so three keys with two values are rejected rather
            // than truncated.
            if (kKeys.Count != kValues.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Must provide the same number of User Attribute Keys as User Attribute Values");
                return;
            }

            try
            {
                var layoutSetup = ghLayoutSetup.Value.Duplicate();

                for (int i = 0; i < kKeys.Count; i++)
                {
                    // Attributes go onto the value returned by Duplicate, not onto the input's
                    // Value.
                    layoutSetup.AddUserAttribute(kKeys[i], kValues[i]);
                }

                DA.SetData(0, new GH_LayoutSetup(layoutSetup));
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
            }
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("941C9521-748D-4E97-8CE0-F02365F622A3");
    }
}

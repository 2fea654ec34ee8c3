/*
 * Produces an attribute-value condition from two text inputs. SolveInstance reads an attribute
 * name and a value, passes them to the core HasValue condition, and outputs that condition wrapped
 * as GH_Condition on a Condition_Param output. Both inputs use item access, so each call handles
 * one name/value pair.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;
using Grasshopper.Kernel.Parameters;
using GH_IO.Serialization;

namespace RenraNexGH.Conditions.IAttributables
{
    public class HasValue : STUDIOLicensedComponent
    {
        public HasValue() : base(
            name: "(IAttributable) Has Value",
            nickname: "Value",
            description: "Condition that checks whether an object with attributes has an attribute with a specific value",
            category: "RenraNex",
            subCategory: "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Attribute name", GH_ParamAccess.item);
            pManager.AddTextParameter("Value", "V", "Attribute value", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var name = string.Empty;
            var value = string.Empty;

            // Both inputs are required. If either can't be read, the method returns before SetData
            // and leaves the output empty for this iteration.
            if (!DA.GetData(0, ref name)) return;
            if (!DA.GetData(1, ref value)) return;

            var output = new STUDIO.Core.Conditions.IAttributables.HasValue(name, value);
            DA.SetData(0, new GH_Condition(output));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper matches saved components by this Guid, so changing it stops existing
        /// definitions from finding this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("DB5D3A86-7B42-4E82-A71A-30868680D592");
    }
}

/*
 * Grasshopper component that reads a text key and a text value, builds the core attribute
 * condition from them and outputs it wrapped in a GH_Condition. Nothing is output unless both
 * inputs supply data.
 */
using System;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.IAttributables;
using STUDIO.GH.Params;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using Grasshopper.Kernel;
using System.Drawing;
using STUDIO.Core.Utility;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNexGH.Conditions.IAttributables;

/// <summary>
/// Wraps the core HasAttribute condition as a component. It is named the same, so the core type is
/// fully qualified below.
/// </summary>
public class HasAttribute : STUDIOLicensedComponent
{
    public HasAttribute() : base("(IAttributable) Has Attribute", "Attr", "Condition that checks whether an object with attributes has an attribute with a given key and value", "RenraNex", "Conditions") { }
    /// <summary>
    /// Secondary exposure places the component in the second group of its subcategory panel.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddTextParameter("Key", "K", "Attribute key", GH_ParamAccess.item);
        pManager.AddTextParameter("Value", "V", "Attribute value", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter( new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        // data containers
        string key = String.Empty;
        string strValue = String.Empty;

        // data inputs
        if (!DA.GetData(0, ref key)) return;
        // GetData returns false when an input has no data, so the early return leaves the output
        // empty.
        if (!DA.GetData(1, ref strValue)) return;

        // Both the key and the value are passed as plain strings.
        var condition = new STUDIO.Core.Conditions.IAttributables.HasAttribute(key, strValue);

        // data outputs
        DA.SetData(0, new GH_Condition(condition));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    /// <summary>
    /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
    /// stops existing files from finding it.
    /// </summary>
    public override Guid ComponentGuid => new Guid("DB5D3A86-7B42-4E82-A71A-30868680D592");
}

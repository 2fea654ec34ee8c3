/*
 * Two hidden legacy Grasshopper components that each describe a change to a RenraNex object, plus
 * their shared abstract base. Each subclass registers its own inputs starting at InOffset and
 * builds an IChange<IRenraNexObject> in GetChange. The base supplies the object parameter types
 * and a DuplicateObject that copies the input through IPrototype. GetChange returns null when its
 * required inputs cannot be read.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Projects;
using RenraNex.Projects.Changes;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Drawing;

namespace RenraNex.GH.Obsolete.SFOChanges;

#region Set Properties

/// <summary>
/// Hidden legacy step that sets name and display colour on any RenraNex object.
/// </summary>
[System.Obsolete("Use BaseRevitClassLibrary instead. The BRCL is a more up-to-date and maintainable codebase", false)]
public class SetObjectProperties_Component_OBSOLETE : RenraNexObjectChangeComponent_Legacy_OBSOLETE
{
	protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
	public override GH_Exposure Exposure => GH_Exposure.hidden;
	public override Guid ComponentGuid => new Guid("AEBAF15D-8A82-416E-BFE8-B63BAA1FF5D9");

	public SetObjectProperties_Component_OBSOLETE()
		: base("Set Properties", "SetProps", "Set properties of a RenraNex object", "RenraNex", "00_Params")
	{ }

	/// <summary>
	/// Indexes are counted from InOffset, so these inputs come after whatever inputs the base
	/// registers first.
	/// </summary>
	protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
	{
		pManager.AddTextParameter("Name", "N", "Name for the object", GH_ParamAccess.item);
		pManager.AddColourParameter("Color", "C", "Display color for the object", GH_ParamAccess.item);

		// Both inputs are optional, so a user can set only the name, only the colour, or neither.
		pManager[InOffset].Optional = true;
		pManager[InOffset + 1].Optional = true;
	}

	protected override IChange<IRenraNexObject>? GetChange(IGH_DataAccess DA)
	{
		string? name = null;
		Color? color = null;

		// The read results are ignored: an unconnected input leaves its value null, and that null
		// is passed on to SetProperties as is.
		DA.GetData(InOffset, ref name);
		DA.GetData(InOffset + 1, ref color);

		// A new SetProperties is created on every solve and carries both values, even when one of
		// them is null.
		return new SetProperties() { Name = name, Color = color };
	}
}

#endregion

#region Attributes

/// <summary>
/// Hidden legacy step that adds a key-value attribute to a RenraNex object.
/// </summary>
[System.Obsolete("Use BaseRevitClassLibrary instead. The BRCL is a more up-to-date and maintainable codebase", false)]
public class AddAttribute_Component_OBSOLETE : RenraNexObjectChangeComponent_Legacy_OBSOLETE
{
	protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
	public override GH_Exposure Exposure => GH_Exposure.hidden;
	public override Guid ComponentGuid => new Guid("EDC6BBA3-C8AA-490B-8839-83FD46883D6F");

	public AddAttribute_Component_OBSOLETE()
		: base("Add Attribute", "AddAttr", "Add an attribute to a RenraNex object", "RenraNex", "00_Params")
	{ }

	protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
	{
		pManager.AddTextParameter("Attribute Key", "K", "Key for the attribute", GH_ParamAccess.item);
		pManager.AddTextParameter("Attribute Value", "V", "Value for the attribute", GH_ParamAccess.item);
	}

	protected override IChange<IRenraNexObject>? GetChange(IGH_DataAccess DA)
	{
		string key = string.Empty;
		string value = string.Empty;

		// Key and value are both required. If either is missing, no AddAttribute change is built
		// and null is returned.
		if (!DA.GetData(InOffset, ref key))
			return null;
		if (!DA.GetData(InOffset + 1, ref value))
			return null;

		return new AddAttribute(key, value);
	}
}

#endregion



/// <summary>
/// Base for legacy changes on generic RenraNex objects, duplicating the input before the change
/// is applied.
/// </summary>
[System.Obsolete("Use BaseRevitClassLibrary instead. The BRCL is a more up-to-date and maintainable codebase", false)]
public abstract class RenraNexObjectChangeComponent_Legacy_OBSOLETE(
	string name,
	string nickname,
	string description,
	string category,
	string subcategory)
	: StructureChanges.ChangeComponentBase_Legacy<IRenraNexObject, GH_RenraNexObject, RenraNexObject_Param>(name, nickname, description, category, subcategory)
{
	protected override string ObjectName => "RenraNex Object";
	protected override string ObjectNickname => "O";
	protected override string ObjectDescription => "RenraNex Object";

	/// <summary>
	/// An object that does not implement IPrototype&lt;IRenraNexObject&gt; raises an
	/// InvalidOperationException naming its runtime type rather than producing a null result. Every
	/// object routed through these components therefore has to be duplicable.
	/// </summary>
	protected override IRenraNexObject? DuplicateObject(IRenraNexObject original)
	{
		if (original is IPrototype<IRenraNexObject> duplicable)
			return duplicable.Duplicate();

		throw new InvalidOperationException($"The object of type {original.GetType().Name} does not support duplication.");
	}
}

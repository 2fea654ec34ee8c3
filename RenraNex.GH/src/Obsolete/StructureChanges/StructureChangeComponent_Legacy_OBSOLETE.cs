/*
 * Abstract base for hidden legacy components that change a Structure. It duplicates the input
 * structure with Structure.Duplicate and, after the change is applied, calls Regenerate when the
 * ShouldRegenerate flag is on. The flag is toggled from the context menu and saved with the
 * document.
 */
using Grasshopper.Kernel;
using GH_IO.Serialization;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Obsolete.StructureChanges;
using RenraNex.Structures;
using System;
using System.Windows.Forms;

namespace RenraNex.GH.Obsolete.StructureChanges;

[System.Obsolete("Use BaseRevitClassLibrary instead. The BRCL is a more up-to-date and maintainable codebase", false)]
public abstract class StructureChangeComponent_Legacy_OBSOLETE(
	string name,
	string nickname,
	string description,
	string category,
	string subcategory)
	: ChangeComponentBase_Legacy<Structure, GH_Structure, Structure_Param>(name, nickname, description, category, subcategory)
{
	protected override string ObjectName => "Structure";

	protected bool ShouldRegenerate = true;

	protected override Structure? DuplicateObject(Structure original)
		=> original.Duplicate();
	protected override void AfterApplyChange(Structure obj)
	{
		if (ShouldRegenerate)
			obj.Regenerate();
	}

	public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
	{
		base.AppendAdditionalMenuItems(menu);
		Menu_AppendItem(menu, "Regenerate Structure", ToggleRegenerate, true, ShouldRegenerate);
	}
	/// <summary>
	/// The undo record is taken before the flag flips, so an undo restores the old value.
	/// ExpireSolution(true) then recomputes with the new setting.
	/// </summary>
	protected void ToggleRegenerate(object sender, EventArgs e)
	{
		RecordUndoEvent("ToggleRegenerate");
		ShouldRegenerate = !ShouldRegenerate;
		ExpireSolution(true);
	}
	public override bool Read(GH_IReader reader)
	{
		if (!base.Read(reader))
			return false;
		try
		{
			// The chunk name and key must match those in Write exactly. A file saved without them
			// throws here and falls through to the catch.
			var chunk = reader.FindChunk("StructureComponentBase", 1);
			ShouldRegenerate = chunk.GetBoolean("Regenerate Structure");
			return true;
		}
		catch
		{
			ShouldRegenerate = true; // Default to true if not set, for back-compatibility
			return true;
		}
	}
	public override bool Write(GH_IWriter writer)
	{
		if (!base.Write(writer))
			return false;
		var chunk = writer.CreateChunk("StructureComponentBase", 1);
		chunk.SetBoolean("Regenerate Structure", ShouldRegenerate);
		return true;
	}
}

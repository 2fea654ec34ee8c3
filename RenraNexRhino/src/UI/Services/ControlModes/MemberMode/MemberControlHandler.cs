/*
 * Turns edits made to Rhino curve controls into model commands that remove, modify or add members.
 * Each factory method collects members from the bindings, groups them by structure id and issues
 * one command per structure. All commands for one call are wrapped in a single CompositeCommand.
 * Modify and add both work on a duplicate of the bound member: they apply the transform stored in
 * the control's user data, or rebuild the axis from the curve when that transform is identity.
 * They then write the result back into the user data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNexRhino.Commands;
using RenraNexRhino.Data;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using Curve = Rhino.Geometry.Curve;
using RenraNexRhino.Interop;
using RenraNexRhino.Users;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexRhino.UI.Services.ControlModes.MemberMode;

public class MemberControlHandler : RhinoControlHandler<Member, CurveObject, MemberData>
{
	protected override ICommand CreateDeleteCommand(
		List<RichControlBinding<Member, RhinoObject, Guid>> bindings,
		RenraNexProject project, RhinoDoc doc)
	{
		var compositeCommand = new CompositeCommand();

		// Delete groups by the binding's StructureId, so three bindings spread over two structures
		// give two RemoveMembers commands.
		var groupedBindings = bindings.GroupBy(m => m.StructureId);

		foreach (var sfObjectGroup in groupedBindings)
		{
			var command = new RemoveMembers(sfObjectGroup.Key, sfObjectGroup.Select(b => b.RenraNexObject.Id)
			                                                                .ToList());
			compositeCommand.Add(command);
		}

		return compositeCommand;
	}

	protected override ICommand CreateModifyCommand(
		List<RichControlBinding<Member, RhinoObject, Guid>> bindings,
		RenraNexProject project, RhinoDoc doc)
	{
		List<Member> members = new();

		foreach (var binding in bindings)
		{
			var userData = GetUserData(binding.ControlObject, doc);
			var curveControl = GetControlObject(binding);

			// Edits go to a duplicate, and the command carries the duplicate rather than the bound
			// member.
			var updatedMember = binding.RenraNexObject.Duplicate();

			var transform = userData.Transform;
			
			// A non-identity transform is applied to the whole member. Otherwise the axis is
			// rebuilt from the control curve's current geometry, keeping the old axis normal at
			// parameter 0.0. The cast throws if the converted curve is not an ISegmentedCurve.
			if (!transform.IsIdentity)
			{
				updatedMember.Transform(transform.ToStudioTransform());
			}
			else
			{
				updatedMember.Axis = new SegmentedMemberAxis((ISegmentedCurve)curveControl.CurveGeometry.ToStudioCurve(), updatedMember.Axis.NormalAt(0.0));
			}
			
			// The user data now points at the updated member, so later changes to this control
			// start from it.
			userData.RenraNexObject = updatedMember;
			members.Add(updatedMember);
		}

		// Modify groups by the member's own StructureId, not the binding's.
		var groupedMembers = members.GroupBy(m => m.StructureId);

		CompositeCommand compositeCommand = new();

		foreach (var group in groupedMembers)
		{
			Guid structureId = group.Key;
			List<Member> structureMembers = new();
			structureMembers.AddRange(group);

			ModifyMembers modifyMembersCommand = new (structureId, structureMembers);
			compositeCommand.Add(modifyMembersCommand);
		}

		return compositeCommand;
	}

	protected override ICommand CreateAddCommand(
		List<RichControlBinding<Member, RhinoObject, Guid>> bindings,
		RenraNexProject project, RhinoDoc doc, out List<IControlBinding<Guid>> updatedBindings)
	{
		updatedBindings = new();
		List<Member> members = new();

		foreach (var binding in bindings)
		{
			var userData = GetUserData(binding.ControlObject, doc);
			var curveControl = GetControlObject(binding);

			var newMember = binding.RenraNexObject.Duplicate();
			// The copy gets a fresh id, no connections and an empty assembly id, so it is not tied
			// to the source member's connections or assembly.
			newMember.Id = System.Guid.NewGuid();
			newMember.ConnectionIds.Clear();
			newMember.AssemblyId = Guid.Empty;

			var transform = userData.Transform;

			if (!transform.IsIdentity)
			{
				newMember.Transform(transform.ToStudioTransform());
			}
			else
			{
				newMember.Axis = new SegmentedMemberAxis((ISegmentedCurve)curveControl.CurveGeometry.ToStudioCurve(), newMember.Axis.NormalAt(0.0));
			}
			
			userData.RenraNexObject = newMember;
			// The user data takes the new id as well as the new member, so the control links to
			// the added member and not the source.
			userData.RenraNexObjectId = newMember.Id;
			members.Add(newMember);

			// Each returned binding pairs the same control identifier with the new member id, so
			// the caller can rebind the control.
			updatedBindings.Add(new ControlBinding<Guid>(binding.ControlIdentifier, newMember.Id, binding.StructureId));
		}

		var groupedMembers = members.GroupBy(m => m.StructureId);

		CompositeCommand compositeCommand = new();

		foreach (var group in groupedMembers)
		{
			Guid structureId = group.Key;
			List<Member> structureMembers = new();
			structureMembers.AddRange(group);

			AddMembers addMembersCommand = new(structureId, structureMembers);
			compositeCommand.Add(addMembersCommand);
		}

		return compositeCommand;
	}
}

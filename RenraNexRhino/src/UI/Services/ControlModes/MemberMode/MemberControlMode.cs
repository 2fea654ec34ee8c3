/*
 * Member control mode: it lists a structure's members, wraps each in MemberData and shows each as
 * a Rhino curve built from the member's analytical axis. It is wired to MemberControlHandler,
 * which turns curve edits into commands, and MemberDisplayConduit, which draws them.
 */
using System;
using System.Collections.Generic;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNexRhino.Interop;
using Rhino;
using Rhino.Collections;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.UI;
using RenraNexRhino.Data;
using STUDIO.Core.Geometry;
using Curve = Rhino.Geometry.Curve;
using RenraNexRhino.Input.Entities;
using RenraNexRhino.Users;
using RenraNexHost = RenraNexRhino.RenraNexRhino;
using STUDIO.RhinoCommon.Extensions;


namespace RenraNexRhino.UI.Services.ControlModes.MemberMode;

public class MemberControlMode : RhinoControlMode<Member, CurveObject, MemberData>
{
	/// <summary>
	/// The name "Member" is the value RhinoControlModeSelector returns as the default mode.
	/// </summary>
	public MemberControlMode() : base("Member", new MemberControlHandler(), new MemberDisplayConduit())
	{
	}

	protected override IEnumerable<Member> GetObjects(Structure structure)
	{
		return structure.Members;
	}

	protected override MemberData CreateData(Member sfObject)
	{
		return new MemberData(sfObject);
	}

	protected override Guid CreateModelObjectInternal(Member member, RhinoDoc rhinoDoc)
	{
		var curveGeometry = member.Axis.Analytical.ToRhinoCurve();

		// Returns the Guid of the new document curve.
		return rhinoDoc.Objects.AddCurve(curveGeometry);
	}

	protected override void ReplaceModelObjectInternal(CurveObject control, Member sfObject, RhinoDoc doc)
	{
		// Replace swaps the geometry to the current analytical axis under the control's existing
		// id.
		doc.Objects.Replace(control.Id, sfObject.Axis.Analytical.ToRhinoCurve());
	}
}

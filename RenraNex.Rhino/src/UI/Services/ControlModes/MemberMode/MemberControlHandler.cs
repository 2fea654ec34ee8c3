/*
 * Converts batches of edited Rhino curve controls into undoable project commands that delete,
 * modify or add members. For modify and add, each binding's curve supplies its attached member
 * user data, and a duplicate of the bound member is rebuilt. The rebuild applies the stored
 * transform or, when that is identity, takes the curve itself as the new axis. The rebuilt members
 * are then grouped by StructureId so that each structure gets one command, and all of these are
 * wrapped in a single CompositeCommand.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using RenraNex.UI.ViewModels.Services.ControlModes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.UI.Services.ControlModes.MemberMode
{
    public class MemberControlHandler : RhinoControlHandler<Member, CurveObject, MemberData>
    {
        /// <summary>
        /// Member ids come from each binding's RenraNexObject rather than from the curve, so
        /// deletion needs no user data lookup. An empty binding list returns an empty composite.
        /// </summary>
        protected override ICommand CreateDeleteCommand(List<RichControlBinding<Member, RhinoObject, Guid>> bindings, RenraNexProject project, RhinoDoc doc)
        {
            var compositeCommand = new CompositeCommand();

            // group by structure
            var groups = bindings
                .GroupBy(m => m.StructureId);

            foreach (var group in groups)
            {
                var cmd = new RemoveMembers(group.Key,
                    group.Select(b => b.RenraNexObject.Id).ToList());

                compositeCommand.Add(cmd);
            }

            return compositeCommand;
        }

        /// <summary>
        /// Edits go into the result of Duplicate, not the bound member, so the project member is
        /// only replaced when the returned ModifyMembers commands run.
        /// </summary>
        protected override ICommand CreateModifyCommand(List<RichControlBinding<Member, RhinoObject, Guid>> bindings, RenraNexProject project, RhinoDoc doc)
        {
            var updatedMembers = new List<Member>();

            foreach (var binding in bindings)
            {
                var memberData = GetUserData(binding.ControlObject, doc);
                var curveObject = GetControlObject(binding);

                var updated = binding.RenraNexObject.Duplicate();

                var transform = memberData.Transform;

                // A non-identity transform on the user data moves the whole member with it.
                // Otherwise the axis is rebuilt from the curve's current geometry, reusing the
                // normal the old axis had at parameter 0. The explicit cast to ISegmentedCurve
                // throws if the converted curve does not implement it.
                if (!transform.IsIdentity)
                    updated.Transform(transform.ToStudioTransform());

                else
                    updated.Axis = new SegmentedMemberAxis(
                        (ISegmentedCurve)curveObject.CurveGeometry.ToStudioCurve(),
                    updated.Axis.NormalAt(0));

                // store for golden open
                memberData.RenraNexObject = updated;
                // The curve's user data now refers to the updated duplicate, so later reads of
                // that curve see the modified member.
                updatedMembers.Add(updated);
            }

            // group by structure and process
            var groups = updatedMembers.GroupBy(m => m.StructureId);
            var compositeCommand = new CompositeCommand();

            foreach (var group in groups)
            {
                // A selection spanning two structures yields a composite holding two ModifyMembers
                // commands.
                var cmd = new ModifyMembers(group.Key, group.ToList());

                compositeCommand.Add(cmd);
            }

            return compositeCommand;
        }

        /// <summary>
        /// Handles curves that carry member data but need a new member, such as copies. The out
        /// list pairs each original control identifier with the newly created member id.
        /// </summary>
        protected override ICommand CreateAddCommand(List<RichControlBinding<Member, RhinoObject, Guid>> bindings, RenraNexProject project, RhinoDoc doc, out List<IControlBinding<Guid>> updatedBindings)
        {
            updatedBindings = new List<IControlBinding<Guid>>();
            var newMembers = new List<Member>();

            foreach (var binding in bindings)
            {
                var memberData = GetUserData(binding.ControlObject, doc);
                var curveObject = GetControlObject(binding);

                var newMember = binding.RenraNexObject.Duplicate();
                // A fresh Guid keeps the copy from colliding with its source. Clearing
                // ConnectionIds and AssemblyId stops it inheriting the source's connections and
                // assembly.
                newMember.Id = Guid.NewGuid();
                newMember.ConnectionIds.Clear();
                newMember.AssemblyId = Guid.Empty;

                var transform = memberData.Transform;

                if (!transform.IsIdentity)
                    newMember.Transform(transform.ToStudioTransform());

                else
                    newMember.Axis = new SegmentedMemberAxis(
                        (ISegmentedCurve)curveObject.CurveGeometry.ToStudioCurve(),
                    newMember.Axis.NormalAt(0));

                // store for golden open
                memberData.RenraNexObject = newMember;
                // The id is rewritten along with the object so the curve's data points at the new
                // member rather than the source.
                memberData.RenraNexObjectId = newMember.Id;

                newMembers.Add(newMember);

                // The new binding keeps the original control identifier and the StructureId of the
                // incoming binding.
                updatedBindings.Add(new ControlBinding<Guid>(binding.ControlIdentifier, newMember.Id, binding.StructureId));
            }

            // group by structure and process
            var groups = newMembers.GroupBy(m => m.StructureId);
            var compositeCommand = new CompositeCommand();

            foreach (var group in groups)
            {
                var cmd = new AddMembers(group.Key, group.ToList());

                compositeCommand.Add(cmd);
            }

            return compositeCommand;
        }
    }
}

/*
 * Provides draggable grips for a member's user-sourced operations and writes moved positions back
 * to the member. OperationGripsEnabler builds one grip per user operation at that operation's
 * point on the member axis. While the user drags, each draw projects the moved grips onto the axis
 * and updates the operation's location for live display. When Rhino asks for new geometry, the
 * same update runs once more and the change is committed through CommandManager as a ModifyMembers
 * command.
 */
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using STUDIO.RhinoCommon.Extensions;
using System.Linq;

namespace RenraNexRhino.Members
{
    public class OperationGrips : CustomObjectGrips
    {
        public MemberObject MemberObject { get; set; }

        private Member Member { get => MemberObject.Member; }
        private readonly OperationGrip[] OpGrips;


        public OperationGrips(MemberObject memberObject)
        {
            MemberObject = memberObject;
            // The array is sized with the same User filter that CreateGrips uses, so the grip at
            // index i matches the i-th user operation.
            int numGrips = Member.Operations.Where(op => op.OperationSource == RenraNex.Operations.OperationSource.User).Count();
            OpGrips = new OperationGrip[numGrips];
        }

        internal bool CreateGrips()
        {
            var operations = Member.Operations.Where(op => op.OperationSource == RenraNex.Operations.OperationSource.User).ToList();
            if(operations.Count() == 0) { return false; }

            // A grips object that already has grips is not filled again, so CreateGrips adds a set
            // at most once.
            if (GripCount > 0)
            {
                return false;
            }

            for (int i = 0; i < operations.Count(); i++)
            {
                var op = operations[i];
                // Operation.Location is the normalized axis parameter; e.g. 300 along a 1200 member is 0.25.
                OpGrips[i] = new OperationGrip(op) { OriginalLocation = Member.Axis.PointAtParameter(op.Location).ToRhinoPoint3d() };
                base.AddGrip(OpGrips[i]);
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override GeometryBase NewGeometry()
        {
            // UpdateGrips changes the member and its operations in place, and no new geometry
            // object is returned.
            UpdateGrips(true);
            return null;
        }

        private void UpdateGrips(bool finalize)
        {
            if (NewLocation)
            {
                for (int i = 0; i < GripCount; i++)
                {
                    if (OpGrips[i].Moved)
                    {
                        // Projects the dragged grip onto the axis, so
                        // an off-axis drag still lands on the member.
                        var location = Member.Axis.ParameterAtPoint(OpGrips[i].CurrentLocation.ToStudioPoint3d());
                        var originalLocation = Member.Axis.PointAtParameter(location).ToRhinoPoint3d();

                        // During a drag only the operation and the display change;
                        // OriginalLocation moves to the projected point only on commit.
                        OpGrips[i].Operation.Location = location;
                        if (finalize)
                        {
                            OpGrips[i].OriginalLocation = originalLocation;
                        }
                        MemberObject.ResetDisplayGeometry();
                    }
                }
                if (finalize)
                {
                    // One ModifyMembers command is recorded for the member after all moved grips
                    // are updated.
                    ModifyMembers cmd = new ModifyMembers(Member.StructureId, new() { Member });
                    CommandManager.Instance.Execute(cmd, true);
                }
            }
            // Cleared on commit so later draws skip the update until a grip moves again.
            if (finalize)
            {
                NewLocation = false;
            }
        }

        protected override void OnReset()
        {
            base.OnReset();
        }

        protected override void OnDraw(GripsDrawEventArgs args)
        {
            UpdateGrips(false);
            base.OnDraw(args);
        }
    }

    class OperationGripsEnabler
    {
        public void TurnOnGrips(RhinoObject rhObject)
        {
            if (rhObject == null) { return; }
            if (rhObject is not MemberObject memberObject) { return; }

            var grips = new OperationGrips(memberObject);

            // Members with no user operations get no custom grips.
            if (!grips.CreateGrips()) { return; }

            rhObject.EnableCustomGrips(grips);
        }
    }
}

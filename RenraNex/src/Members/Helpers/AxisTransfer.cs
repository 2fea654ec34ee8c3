/*
 * Replaces one member with members along new axes, and carries over the operations and connections
 * whose positions land on each new axis within a tolerance. CreateMembers builds the results.
 * TransferOperations and TransferConnections map each position from the original axis onto a
 * target axis through TryTransfer. UpdateAssembly swaps the original's Id for the new Ids in its
 * assembly. A working copy of the original's connections shrinks as each target claims them, so
 * every connection goes to at most one result. Execute then takes the original out of its context
 * and moves the results into it.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Operations;

namespace RenraNex.Members.Helpers
{
    public class AxisTransfer
    {
        private readonly Member _fromMember;
        /// <summary>
        /// Captured at construction, so TryTransfer keeps mapping from the original geometry even
        /// after CreateMembers assigns a new Axis to a reused original member.
        /// </summary>
        private readonly IMemberAxis _fromAxis;
        private readonly List<IMemberAxis> _toAxes;
        private readonly Transform _transform;
        private readonly double _tolerance;

        /// <summary>
        /// Only matters for a single target axis: when false, the original member itself is
        /// reshaped instead of a duplicate being made.
        /// </summary>
        public bool CreateNewMember { get; set; } = true;

        public AxisTransfer(Member fromMember, List<IMemberAxis> toAxes, double tolerance, Transform transform = null)
        {
            _fromMember = fromMember;
            _fromAxis = fromMember.Axis.Duplicate();
            _toAxes = toAxes;
            _tolerance = tolerance;
            _transform = transform;
        }

        public List<Member> Execute()
        {
            var toMembers = CreateMembers();

            var context = _fromMember.Context;
            // The original is removed even when it was reused as the single result, and
            // SwitchContext is then called for every result, including that one.
            context.Members.Remove(_fromMember);
            foreach (var toMember in toMembers)
            {
                toMember.SwitchContext(context);
            }


           return toMembers;
        }

        private List<Member> CreateMembers()
        {
            var toMembers = new List<Member>();
            // A copy, so claimed connections can be dropped from it without touching the original
            // member's list; whatever is left after the loop reached no axis and is removed from
            // the context.
            var connectionsToTransfer = new List<Connection>(_fromMember.Connections);

            foreach (var toAxis in _toAxes)
            {
                Member toMember;

                // With more than one axis, a new member is made for each one whatever
                // CreateNewMember says.
                if (_toAxes.Count > 1 || CreateNewMember)
                {
                    toMember = CreateMember(toAxis, connectionsToTransfer); 
                }
                else
                {
                    toMember = _fromMember;
                    toMember.ConnectionIds.Clear();
                    toMember.Axis = (SegmentedMemberAxis)toAxis;
                }


                // Operations are copied, not claimed, so one operation may appear on several
                // results, while a connection goes only to the first target axis, in list order,
                // that reaches it.
                TransferOperations(_fromMember.Operations, toMember);
                TransferConnections(connectionsToTransfer, toMember);

                toMembers.Add(toMember);
            }

            UpdateAssembly(toMembers);

            foreach (var connection in connectionsToTransfer)
            {
                _fromMember.Context?.Connections.Remove(connection);
            }

            return toMembers;
        }

        private Member CreateMember(IMemberAxis toAxis, List<Connection> connectionsToTransfer)
        {
            var toMember = _fromMember.Duplicate();
            toMember.ConnectionIds.Clear();
            // A fresh Guid is given only when splitting into several members; with one axis the
            // duplicate keeps the Id it came with from Duplicate.
            if (_toAxes.Count > 1)
            {
                toMember.Id = Guid.NewGuid();
            }
            // The target axis must be a SegmentedMemberAxis, or this cast throws
            // InvalidCastException.
            toMember.Axis = (SegmentedMemberAxis)toAxis;
            return toMember;
        }


        private void UpdateAssembly(List<Member> toMembers)
        {
            var assembly = _fromMember.Assembly;
            if (assembly == null) return;

            foreach (var toMember in toMembers)
            {
                assembly.MemberIds.Add(toMember.Id);
            }

            assembly.MemberIds.Remove(_fromMember.Id);
        }
        
        /// <summary>
        /// Evaluates the point at fromParam on the original axis, applies the optional transform
        /// and projects it onto toAxis; toParam is set even when the result is false. The transfer
        /// succeeds only when the point lies within the tolerance of the target's analytical
        /// geometry, inclusive: with tolerance 1, a distance of 1 passes and 1.01 fails.
        /// </summary>
        private bool TryTransfer(double fromParam, IMemberAxis toAxis, out double toParam)
        {
            var point = _fromAxis.PointAtParameter(fromParam);
            if (_transform != null) point.Transform(_transform);

            toParam = toAxis.ParameterAtPoint(point);
            return (toAxis.Analytical.DistanceTo(point) <= _tolerance);
        }
        
        private void TransferOperations(List<IOperation> fromOperations, Member toMember)
        {
            var toOperations = new List<IOperation>();

            foreach (var fromOperation in fromOperations)
            {
                if (TryTransfer(fromOperation.Location, toMember.Axis, out var toParam))
                {
                    var toOperation = fromOperation.Duplicate();
                    toOperation.Location = toParam; 
                    toOperations.Add(toOperation);
                }
            }

            // Replaces the whole list, so operations that fall off this axis are dropped from the
            // result, and when toMember is the original its old list was already fully read above.
            toMember.Operations = toOperations;
        }

        private void TransferConnections(List<Connection> fromConnections, Member toMember)
        {
            var toConnections = new List<Connection>();

            // Try transfer each connection to the new member
            foreach (var fromConnection in fromConnections)
            {
                var fromParam = fromConnection.MemberData[_fromMember.Id].Parameter;
                if (TryTransfer(fromParam, toMember.Axis, out var toParam))
                {
                    // If we can transfer it update the details
                    toConnections.Add(fromConnection);

                                // The connection object is edited in place: its data and member
                                // list switch from the original's Id to the new member's Id, with
                                // the new parameter.
                                var toData = new ConnectionMemberData(toParam);
                                fromConnection.MemberData.Remove(_fromMember.Id);
                                fromConnection.MemberData.Add(toMember.Id, toData);
                                fromConnection.MemberIds.Remove(_fromMember.Id);
                                fromConnection.MemberIds.Add(toMember.Id);
                                toMember.ConnectionIds.Add(fromConnection.Id);
                }
            }

            // Remove all that were transfered from origin, so they can't be found on both members
            foreach (var connection in toConnections)
            {
                // Done in a second loop because changing a List<T> while it is enumerated with
                // foreach throws InvalidOperationException.
                fromConnections.Remove(connection);
            }
        }
    }
}

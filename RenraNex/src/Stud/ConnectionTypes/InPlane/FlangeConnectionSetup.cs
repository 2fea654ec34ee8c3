/*
 * Pairs a condition with the name of a stud machine operation and two lengths that
 * FlangeConnectionGenerator uses to place a flange punch. VerticalOffset raises the member's
 * alignment plane, and HorizontalOffset slides the punch along the member.
 */
using System;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Model;
using RenraNex.Model.Solver;
using RenraNex.Operations;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Operations.Types;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.InPlane
{
    [Serializable]
    public class FlangeConnectionSetup : IScalable
    {
        /// <summary>
        /// A null Condition makes this setup match every member and connection pair.
        /// </summary>
        public ICondition<MemberConnectionPair> Condition { get; set; }
        /// <summary>
        /// Looked up by name on the stud machine; it must resolve to an IFlangeHolePunch for the
        /// setup to be used.
        /// </summary>
        public string OperationName { get; set; } = string.Empty;
        public double VerticalOffset { get; set; }
        public double HorizontalOffset { get; set; }

        [JsonConstructor]
        public FlangeConnectionSetup(ICondition<MemberConnectionPair> condition, string operationName, double verticalOffset, double horizontalOffset)
        {
            Condition = condition;
            OperationName = operationName;
            VerticalOffset = verticalOffset;
            HorizontalOffset = horizontalOffset;
        }

        /// <summary>
        /// Shorthand with both offsets set to zero.
        /// </summary>
        public FlangeConnectionSetup(ICondition<MemberConnectionPair> condition, string operationName)
            : this(condition, operationName, 0, 0)
        {
        }

        /// <summary>
        /// Only the two lengths are scaled; the condition and operation name stay unchanged.
        /// </summary>
        public void Scale(double factor)
        {
            VerticalOffset *= factor;
            HorizontalOffset *= factor;
        }
    }
}

/*
 * Describes a connection type for extendable stud joints. Its details and constraint templates are
 * rebuilt on every read from fixed defaults plus user-supplied lists. Details begins with the axis
 * adjuster, then a lip cut at end detail, then the user details. ConstraintTemplates returns four
 * built-in templates followed by the user constraints. Both computed properties are left out of
 * JSON, so only the adjuster and the two user lists are stored.
 */
using System.Text.Json.Serialization;
using RenraNex.Connections;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Connections;
using RenraNex.Model.Solver.Constraints.Members;
using RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters;
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Geometry.Utility.Comparers;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;

namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    [Serializable]
    [JsonDerivedType(typeof(StudExtenableConnectionType), typeof(StudExtenableConnectionType).FullName)]
    public class StudExtenableConnectionType : RenraNex.Connections.ConnectionType
    {
        public StudExtendableAxisAdjuster AxisAdjuster { get; set; }

        [JsonIgnore]
        public override List<IComponentDetail<Connection>> Details
        {
            get
            {
                IComponentDetail<Connection> axisAdjuster = this.AxisAdjuster;
                List<IComponentDetail<Connection>> defaultDetails = this.GenerateDefaultDetails();
                List<IComponentDetail<Connection>> userDetails = this.UserDetails;
                // Capacity counts the adjuster slot, the defaults and the user entries. With no
                // user details the list holds two items, and the adjuster comes first even when it
                // is null.
                List<IComponentDetail<Connection>> all = new List<IComponentDetail<Connection>>(1 + defaultDetails.Count + userDetails.Count) { axisAdjuster };
                all.AddRange(defaultDetails);
                all.AddRange(userDetails);
                return all;
            }
        }

        /// <summary>
        /// Entries added to this list persist. Entries added to the list returned by Details do
        /// not, since that list is rebuilt on each read.
        /// </summary>
        public List<IComponentDetail<Connection>> UserDetails { get; set; } = new List<IComponentDetail<Connection>>();

        [JsonIgnore]
        public override List<IComponentConstraintTemplate<Connection, RenraNex.Connections.IConnectionType>> ConstraintTemplates
        {
            get
            {
                var defaultConstraintTemplates = this.GenerateDefaultConstraintTemplates();
                var userConstraints = this.UserConstraints;
                var all = new List<IComponentConstraintTemplate<Connection, RenraNex.Connections.IConnectionType>>(defaultConstraintTemplates.Count + userConstraints.Count);
                all.AddRange(defaultConstraintTemplates);
                all.AddRange(userConstraints);
                return all;
            }
        }

        /// <summary>
        /// Like UserDetails, this is the stored list; ConstraintTemplates returns a fresh copy that
        /// puts these after the defaults.
        /// </summary>
        public List<IComponentConstraintTemplate<Connection, RenraNex.Connections.IConnectionType>> UserConstraints { get; set; } = new List<IComponentConstraintTemplate<Connection, RenraNex.Connections.IConnectionType>>();

        public StudExtenableConnectionType() { }

        public StudExtenableConnectionType(StudExtendableAxisAdjuster axisAdjuster)
            : this()
        {
            this.AxisAdjuster = axisAdjuster;
        }

        private List<IComponentDetail<Connection>> GenerateDefaultDetails()
        {
            // Each call creates a new detail object, so two reads of Details never share default
            // instances.
            return new List<IComponentDetail<Connection>>(1)
                          {
                              new LipCutAtEndDetail()
                          };
        }

        private List<IComponentConstraintTemplate<Connection, RenraNex.Connections.IConnectionType>> GenerateDefaultConstraintTemplates()
        {
            // The four defaults always come in this order, and CoplanarX receives center
            // justification and 0.01 as its arguments.
            return new List<IComponentConstraintTemplate<Connection, RenraNex.Connections.IConnectionType>>(4)
                          {
                              new ParallelNormals(),
                              new CoplanarX(XJustification.Center, 0.01),
                              new IsPointConnection(),
                              new StudExtenableMemberTypesConstraintTemplate()
                          };
        }

        /// <summary>
        /// Only the base class scaling runs; nothing specific to this type is scaled here.
        /// </summary>
        public override void Scale(double factor)
        {
            base.Scale(factor);
        }
    }

    /// <summary>
    /// Serves as the fourth default constraint template, holding the member type rule of the
    /// predicate below.
    /// </summary>
    internal class StudExtenableMemberTypesConstraintTemplate : InvolvedMemberTypesBase
    {
        /// <summary>
        /// Accepts a member type assignment only when every type is a stud type, at least one has
        /// section C or U, and at least one has section R. For example {C, R} passes and {C, U}
        /// fails for lacking R. An empty set passes the first check but fails because no type is C
        /// or U.
        /// </summary>
        protected override bool Predicate(Dictionary<IVariable<Member, IMemberType>, IMemberType> dictionary)
        {
            var memberTypes = dictionary.Values;
            if (!memberTypes.All(t => t is StudMemberType))
                return false;

            var stud = memberTypes.OfType<StudMemberType>();
            if (!stud.Any(t => t.Section == StudSection.C || t.Section == StudSection.U))
                return false;

            if (!stud.Any(t => t.Section == StudSection.R))
                return false;

            return true;
        }
    }
}

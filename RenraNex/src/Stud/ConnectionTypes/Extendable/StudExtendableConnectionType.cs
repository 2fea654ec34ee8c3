/*
 * Defines a stud connection in which one member extends along another. Its constraint templates
 * require a point connection whose members have parallel normals, are centred in X and
 * bottom-aligned in Y within 0.01, and have stud types that include a C or U section and an R
 * section. Its built-in details are an optional axis adjuster and a lip cut at the end.
 */
using STUDIO.Core.Algorithms.Csp;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Model.Solver.Constraints;
using RenraNex.Model.Solver.Constraints.Connections;
using RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters;
using RenraNex.Stud.MemberTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    [Serializable]
    [JsonDerivedType(typeof(StudExtendableConnectionType),
        typeDiscriminator: "RenraNex.Stud.ConnectionTypes.Extendable.StudExtendableConnectionType")]
    public class StudExtendableConnectionType : ConnectionType
    {
        // If you add new properties specific to this class, add them to constructors and clone methods

        // Properties

        public IStudExtendableAxisAdjuster? AxisAdjuster { get; set; }


        // Constructors

        public StudExtendableConnectionType(IStudExtendableAxisAdjuster? axisAdjuster)
        {
            // A null adjuster is allowed; the connection then moves no axis and only adds the lip
            // cut.
            AxisAdjuster = axisAdjuster;
        }

        /// <summary>
        /// Leaves AxisAdjuster null until deserialization or a caller sets it.
        /// </summary>
        public StudExtendableConnectionType() { } // Serialization constructor


        // Methods

        protected override List<IComponentDetail<Connection>> GetBuiltInDetails(Connection component)
        {
            // OfType drops a null AxisAdjuster. The list is rebuilt on each call, so each call
            // returns a new LipCutAtEndDetail.
            return new List<IComponentDetail<Connection>>()
            {
                AxisAdjuster,
                new LipCutAtEndDetail()
            }.OfType<IComponentDetail<Connection>>().ToList();
        }

        protected override List<IComponentConstraintTemplate<Connection, IConnectionType>> GetBuiltInConstraintTemplates(Connection component)
        {
            // All six entries are non-null, so OfType here only converts the list type.
            return new List<IComponentConstraintTemplate<Connection, IConnectionType>>()
            {
                new IncludesMembersOfType(typeof(IMemberType), true),
                new ParallelNormals(),
                new CoplanarX(XJustification.Center, 0.01),
                new CoplanarY(YJustification.Bottom, 0.01),
                new IsPointConnection(),
                new StudExtendableMemberTypesConstraintTemplate(),
            }.OfType<IComponentConstraintTemplate<Connection, IConnectionType>>().ToList();
        }

        public override void Scale(double factor)
        {
            // The null-conditional call skips scaling when there is no adjuster.
            AxisAdjuster?.Scale(factor);
            base.Scale(factor);
        }
    }
}

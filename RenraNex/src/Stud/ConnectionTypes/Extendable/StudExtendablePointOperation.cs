/*
 * Punches one named operation at a single point. The point is the named overlap point shifted by
 * Offset along the extension direction, converted to a parameter on the member's axis.
 */
using RenraNex.Connections;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    [Serializable]
    [JsonDerivedType(typeof(StudExtendablePointOperation),
        typeDiscriminator: "RenraNex.Stud.ConnectionTypes.Extendable.StudExtendablePointOperation")]
    public class StudExtendablePointOperation : StudExtendableOperationBase
    {
        public StudExtendablePoint Point { get; set; }
        public double Offset { get; set; }

        public StudExtendablePointOperation(string operationName, StudExtendablePoint point, double offset) : base(operationName)
        {
            Point = point;
            Offset = offset;
        }
        protected override List<double> GetOperationLocations(Member member, Connection connection)
        {
            var location = StudExtendablePointHelpers.GetOffsetPointAt(Point, connection, Offset);
            // The list holds one parameter, so GenerateDetail adds at most one punch.
            return new List<double>(1) { member.Axis.ParameterAtPoint(location) };
        }

        public override void Scale(double factor)
        {
            // Offset is a distance and is scaled before the base values.
            Offset *= factor;
            base.Scale(factor);
        }
    }
}

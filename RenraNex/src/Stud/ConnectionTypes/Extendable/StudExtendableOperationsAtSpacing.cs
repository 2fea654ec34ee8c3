/*
 * Places punches at a fixed spacing between two offset overlap points on a stud member.
 * GetOperationLocations turns both points into axis parameters and steps from the start toward the
 * end by the spacing divided by the member length. It then appends the end parameter, so the last
 * punch lands on the end point.
 */
using RenraNex.Connections;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    [Serializable]
    [JsonDerivedType(typeof(StudExtendableOperationsAtSpacing),
        typeDiscriminator: "RenraNex.Stud.ConnectionTypes.Extendable.StudExtendableOperationsAtSpacing")]
    public class StudExtendableOperationsAtSpacing : StudExtendableOperationSeries
    {
        /// <summary>
        /// This is a length; it becomes a parameter step by dividing by the member length.
        /// </summary>
        public double Spacing { get; set; }

        public StudExtendableOperationsAtSpacing(
            string operationName,
            StudExtendablePoint start,
            StudExtendablePoint end,
            double startOffset,
            double endOffset,
            double spacing) : base(operationName, start, end, startOffset, endOffset)
        {
            Spacing = spacing;
        }

        protected override List<double> GetOperationLocations(Member member, Connection connection)
        {
            var startPoint = StudExtendablePointHelpers.GetOffsetPointAt(Start, connection, StartOffset);
            var endPoint = StudExtendablePointHelpers.GetOffsetPointAt(End, connection, EndOffset);

            double
                startParameter = member.Axis.ParameterAtPoint(startPoint),
                endParameter = member.Axis.ParameterAtPoint(endPoint),
                spacingParameter = Spacing / member.Length;

            double current = startParameter;
            var parameters = new List<double>();


            // When the start lies past the end on the axis, the loop steps downward, so both the
            // comparison and the sign follow the direction.
            bool reverse = startParameter > endParameter;
            if (reverse)
            {
                while (current > endParameter)
                {
                    parameters.Add(current);
                    current -= spacingParameter;
                }
            }
            else
            {
                // For example, a start of 0.1, an end of 0.5, a member length of 1000 and a
                // spacing of 150 give a step of 0.15 and the parameters 0.1, 0.25 and 0.4, with
                // 0.5 then appended.
                while (current < endParameter)
                {
                    parameters.Add(current);
                    current += spacingParameter;
                }
            }

            // This is added in every case, so equal start and end parameters give a list holding
            // only the end.
            parameters.Add(endParameter);

            return parameters;
        }

        public override void Scale(double factor)
        {
            Spacing *= factor;
            base.Scale(factor);
        }
    }
}

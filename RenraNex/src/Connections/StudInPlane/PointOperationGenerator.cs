/*
 * Generates at most one stud operation for a member, placed at a named location of the connection
 * and shifted by a fixed offset. The base class first checks the conditions and then calls
 * CreateOperations. That method looks up the operation by name on the member's stud machine, so
 * OperationName must match a machine operation. Scale keeps Offset consistent when units change.
 */
using STUDIO.Core.Geometry;
using RenraNex.Connections.OperationGenerators.Conditions;
using RenraNex.Members;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.StudInPlane
{
	[Serializable]
	[JsonDerivedType(typeof(PointOperationGenerator), "RenraNex.Connections.StudInPlane.PointOperationGenerator")]
	public class PointOperationGenerator : SingleMemberConditionalOperationGenerator
	{
		[JsonConverter(typeof(JsonStringEnumConverter))]
		public StudInPlaneLocation Point { get; set; }
		public double Offset { get; set; }
		[JsonConstructor]
		public PointOperationGenerator() { }

		public PointOperationGenerator(string operationName, StudInPlaneLocation point, List<IConnectionOperationCondition> conditions)
		{
			this.OperationName = operationName;
			this.Point = point;
			this.Conditions = conditions;
		}

		/// <summary>
		/// Null member or connection throws; every other missing piece (non-stud type, no stud
		/// machine, unknown operation name, unresolved point) yields an empty list instead of an
		/// error.
		/// </summary>
		override protected List<IOperation> CreateOperations(Member member, Connection connection)
		{
			var operations = new List<IOperation>();

			if (member == null)
				throw new ArgumentNullException(nameof(member));
			else if (connection == null)
				throw new ArgumentNullException(nameof(connection));
			else if (member.MemberType == null)
				return operations;
			else if (member.MemberType as StudMemberType == null)
				return operations;
			var studMemberType = member.MemberType as StudMemberType;

			if (studMemberType.StudMachine == null)
				return operations;

			var type = studMemberType.StudMachine.GetOperation(this.OperationName);
			if (type == null)
				return operations;


			var pointAt = StudInPlaneNormalConnectionType.GetPointAt(this.Point, member, connection);
			if (pointAt == null)
				return operations;

			// Scales the axis parameter by the axis length and adds Offset; a parameter of 0.25 on
			// an axis of length 100 with Offset 2 gives 27.
			var parameter = member.Axis.ParameterAtPoint(pointAt) * member.Axis.Length + Offset;
			return new List<IOperation> { new StudOperation(type, parameter) };

		}

		public override void Scale(double factor)
		{
			this.Offset *= factor;
		}
	}
}

/*
 * Holds a request to connect members with a given connection type, carrying the type, a distance
 * tolerance, an angular tolerance and an optional member condition. The three-argument constructor
 * delegates with a null Condition.
 */
using STUDIO.Core;
using RenraNex.Connections;
using RenraNex.Commands;
using STUDIO.Core.Conditions;
using RenraNex.Members;
using RenraNex.Structures.Changes;
using System;
using STUDIO.Core.Geometry;

namespace RenraNex.Structures.Changes
{
	public class ConnectMembers : Change<Structure>
	{
		public ICondition<Member> Condition { get; set; }
		public IConnectionType Type { get; set; }
		public double DistanceTolerance { get; set; }
		public double AngularTolerance { get; set; }

		public ConnectMembers(IConnectionType type, double distanceTolerance, double angularTolerance)
			: this(type, distanceTolerance, angularTolerance, null)
		{
		}

		public ConnectMembers(IConnectionType type, double distanceTolerance, double angularTolerance, ICondition<Member> condition)
		{
			this.Type = type;
			this.DistanceTolerance = distanceTolerance;
			this.AngularTolerance = angularTolerance;
			this.Condition = condition;
		}

	}
}

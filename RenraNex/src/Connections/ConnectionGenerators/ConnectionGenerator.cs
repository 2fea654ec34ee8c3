using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Connections.ConnectionGenerators
{
	/// <summary>
	/// Methods for auto-creating connections
	/// </summary>
	public class ConnectionGenerator
	{
		/// <summary>
		/// Creates a ConnectionGenerator object with the enumerables of connection and member types
		/// </summary>
		/// <param name="connectionTypes">The connection types that connections are validated against</param>
		/// <param name="memberTypes">The member types used to determine the maximum connection distance</param>
		public ConnectionGenerator(IEnumerable<IConnectionType> connectionTypes, IEnumerable<IMemberType> memberTypes)
		{
			_connectionTypes = connectionTypes.ToList();
			_memberTypes = memberTypes.ToList();

			// Max distance is the largest width or height of any member type plus the distance
			// tolerance; with widths 3.5 and heights 5.5, 11.25 and a tolerance of 0.01 it is
			// 11.26.
			List<double> dims = new List<double>();
			dims.AddRange(_memberTypes.Select(m => m.Width));
			dims.AddRange(_memberTypes.Select(m => m.Height));

			// With no member types the limit stays at double.MaxValue, so every pair of segments
			// is tried.
			if (dims.Any())
			{
				MaxDistance = dims.Max() + DistanceTolerance;
			}
		}

		/// <summary>
		/// Generates all of the connections parametrically from the axes of a list of members.
		/// </summary>
		/// <param name="members">A list of members in case the user wants to skip one that's in the middle.</param>
		public List<Connection> GenerateConnections(IEnumerable<Member> members)
		{
			List<Connection> connections = new List<Connection>();
			// Each member is dequeued before it is paired, so a pair is tried once and a member
			// never pairs with itself.
			var remainingMembers = new Queue<Member>(members);
			// Count() enumerates members again; it has to yield the same number of items as the
			// queue was built from, or Dequeue throws.
			for (int i = 0; i < members.Count(); i++)
			{
				Member member = remainingMembers.Dequeue();

				//for every member there must be a connection shared by only two at most
				connections.AddRange(GenerateConnections(member, remainingMembers));
			}

			return connections;
		}

		/// <summary>
		/// Checks if other members aren't too far away, then if close enough for connections, it will make connections based on analytical extremes
		/// and return them.
		/// </summary>
		/// <param name="member">The member that will be used as the base to other members</param>
		/// <param name="otherMembers">The members to be observed in relation to main member</param>
		public List<Connection> GenerateConnections(Member member, IEnumerable<Member> otherMembers)
		{
			List<Connection> connections = new List<Connection>();

			foreach (var otherMember in otherMembers)
			{
				connections.AddRange(GenerateConnections(member, otherMember));
			}

			return connections;
		}

		/// <summary>
		/// Checks if member two is too far away, then if close enough for one connection, it will make a connections based on analytical extremes
		/// and return it. If member two is too far away or if the members do not intersect, it will return no connections.
		/// </summary>
		/// <param name="member1">The first axis member</param>
		/// <param name="member2">The second axis member</param>
		public List<Connection> GenerateConnections(Member member1, Member member2)
		{
			var outputConnections = new List<Connection>();

			// The copies are changed below (context, connection ids), so the callers' members are
			// left as they were.
			var m1 = member1.Duplicate();
			var m2 = member2.Duplicate();

			var context = new ComponentContext(_memberTypes, _connectionTypes);
			m1.SwitchContext(context);
			m2.SwitchContext(context);

			foreach (var m1Segment in m1.Axis.Segments)
			{
				foreach (var m2Segment in m2.Axis.Segments)
				{
					// Ids are cleared for each segment pair, so the copies only ever list the
					// connection being tested.
					m1.ConnectionIds.Clear();
					m2.ConnectionIds.Clear();

					var Point1 = m1Segment.AnalyticalAxis.ClosestPointTo(m2Segment.AnalyticalAxis);
					// The point on the second axis is found from the first point, so their
					// distance is the gap between the axes.
					var Point2 = m2Segment.AnalyticalAxis.ClosestPointOnLine(Point1, true);

					//Check distance here, continue if too far
					if (Point1.DistanceTo(Point2) > MaxDistance)
						continue;

					var memberData1 = new ConnectionMemberData(m1.Axis.ParameterAtPoint(Point1));
					var memberData2 = new ConnectionMemberData(m2.Axis.ParameterAtPoint(Point2));

					var connection = new Connection(m1, m2, memberData1, memberData2)
					{
						AngularTolerance = AngularTolerance,
						DistanceTolerance = DistanceTolerance
					};
					connection.SwitchContext(context);

					//Add them to each other's listings
					m1.ConnectionIds.Add(connection.Id);
					m2.ConnectionIds.Add(connection.Id);

					//Will return true if it is a valid 2d or 3d connection. If it is, return it, else discard
					if (_connectionTypes.Any(ct => ct.IsValidTypeFor(connection, true)))
					{
						outputConnections.Add(connection);
					}
				}
			}

			return outputConnections;
		}

		/// <summary>
		/// Sets the distance tolerance for the connections
		/// </summary>
		public double DistanceTolerance { get; set; } = RenraNexProject.ActiveProject.DistanceTolerance;

		/// <summary>
		/// Sets the angular tolerance for the connections
		/// </summary>
		public double AngularTolerance { get; set; } = RenraNexProject.ActiveProject.AngularTolerance;

		/// <summary>
		/// Sets the maximum distance for which a connection can be generated
		/// </summary>
		public double MaxDistance { get; set; } = double.MaxValue;

		#region Private Supporting Fields

		private List<IConnectionType> _connectionTypes = new List<IConnectionType>();
		private List<IMemberType> _memberTypes = new List<IMemberType>();

		#endregion
	}
}

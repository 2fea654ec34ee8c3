/*
 * Defines a connection type for two stud members that lie in one plane, and accepts only
 * StudMemberType. CanConnect admits a pair only if it passes the base check, has matching widths,
 * is not parallel, and has normals lying in the connection plane. GetPointAt builds named points
 * from the connection's intersection point, offset along each member's depth. GetAxisAdjustment
 * gives how far an axis end that ShouldAdjustAxisPoint accepted should move.
 * ComputeMemberOperations passes every member through each configured generator in order.
 */
using STUDIO.Core;
using RenraNex.Connections.OperationGenerators;
using RenraNex.Connections.StudInPlane;
using RenraNex.Members;
using RenraNex.Operations;
using STUDIO.Core.Geometry;
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Connections
{
	/// <summary>
	/// Used for a stud in-plane connections. Ensure that the two members are physically in the same plane as each other.
	/// </summary>
	[Serializable]
	[JsonDerivedType(typeof(StudInPlaneNormalConnectionType), "RenraNex.Connections.StudInPlaneNormalConnectionType")]
	public class StudInPlaneNormalConnectionType : ConnectionType
	{
		/// <summary>
		/// Initializes a new instance of the StudInPlaneNormalConnectionType class.
		/// </summary>
		public StudInPlaneNormalConnectionType() { }

		public override string Name { get; set; } = "Stud In-Plane Normal";

		protected override HashSet<Type> ValidMemberTypeTypes => new HashSet<Type>() { typeof(StudMemberType) };

		/// <summary>
		/// Operation generators to be executed for the valid members
		/// </summary>
		public IEnumerable<IConnectionOperationGenerator> OperationGenerators { get; set; } = Array.Empty<IConnectionOperationGenerator>();

		public bool OverridePriority { get; set; } = true;
		public double DimpleExtension { get; set; } = 0.5;
		public double PerpendicularClearance { get; set; } = 0.0625;
		/// <summary>
		/// Scales both length settings and forwards the same factor to each generator, so all of
		/// them stay in one unit system.
		/// </summary>
		public override void Scale(double factor)
		{
			DimpleExtension *= factor;
			PerpendicularClearance *= factor;
			foreach (var generator in OperationGenerators)
			{
				generator.Scale(factor);
			}
		}

		/// <summary>
		/// Every member gets its own list, filled by the generators in their listed order.
		/// Dictionary.Add throws if the connection lists the same member twice.
		/// </summary>
		public override Dictionary<Member, List<IOperation>> ComputeMemberOperations(Connection connection)
		{
			Dictionary<Member, List<IOperation>> memberOperationsDict = new Dictionary<Member, List<IOperation>>();
			foreach (Member member in connection.Members)
			{
				memberOperationsDict.Add(member, new List<IOperation>());
				foreach (var opgen in OperationGenerators)
				{
					memberOperationsDict[member].AddRange(opgen.GetOperations(member, connection));
				}
			}
			return memberOperationsDict;
		}

		/// <summary>
		/// Resolves a named location for the given member. Any enum value without a case throws
		/// rather than returning a point.
		/// </summary>
		public static Triple GetPointAt(StudInPlaneLocation location, Member member, Connection connection)
		{
			Triple point;
			switch (location)
			{
				case StudInPlaneLocation.WebLip:
					point = GetWebLipPoint(member, connection);
					break;
				case StudInPlaneLocation.WebWeb:
					point = GetWebWebPoint(member, connection);
					break;
				case StudInPlaneLocation.LipLip:
					point = GetLipLipPoint(member, connection);
					break;
				case StudInPlaneLocation.LipWeb:
					point = GetLipWebPoint(member, connection);
					break;
				case StudInPlaneLocation.OverlapStart:
					point = GetOverlapStartPoint(member, connection);
					break;
				case StudInPlaneLocation.OverlapEnd:
					point = GetOverlapEndPoint(member, connection);
					break;
				case StudInPlaneLocation.AxisEndPoint:
					point = GetAxisEndPoint(member, connection);
					break;
				default:
					throw new NotImplementedException();
			}
			return point;
		}
		/// <summary>
		/// Compares the analytical axis ends with the intersection but returns the matching end of
		/// Axis. The start wins when both are within tolerance, and the result is null when neither
		/// is.
		/// </summary>
		private static Triple GetAxisEndPoint(Member member, Connection connection)
		{
			if (member.AnalyticalAxis.Start.DistanceTo(connection.IntersectionPoint) < connection.IntersectionTolerance)
			{
				return member.Axis.Start;
			}
			if (member.AnalyticalAxis.End.DistanceTo(connection.IntersectionPoint) < connection.IntersectionTolerance)
			{
				return member.Axis.End;
			}
			return null;
		}

		/// <summary>
		/// Keeps only candidate points whose parameter on both this member's and the other member's
		/// axis gets a positive result from Domain.Normal's inclusion test. It returns the one with
		/// the lowest parameter on this member, or null when none remain.
		/// </summary>
		private static Triple GetOverlapStartPoint(Member member, Connection connection)
		{
			Domain domain = Domain.Normal;
			var allPoints = (GetAllPoints(member, connection));
			var otherMember = connection.GetOtherMember(member);
			var pointsInBothRegions = allPoints.Where(p => domain.TestNumberInclusion(member.Axis.ParameterAtPoint(p)) > 0)
														.Where(p => domain.TestNumberInclusion(otherMember.Axis.ParameterAtPoint(p)) > 0);
			if (pointsInBothRegions == null || pointsInBothRegions.Count() == 0)
			{
				return null;
			}
			return pointsInBothRegions.OrderBy(pt => member.Axis.ParameterAtPoint(pt)).First();
		}

		/// <summary>
		/// Same filtering as GetOverlapStartPoint, but returns the surviving point with the highest
		/// parameter on this member's axis.
		/// </summary>
		private static Triple GetOverlapEndPoint(Member member, Connection connection)
		{
			Domain domain = Domain.Normal;
			var allPoints = (GetAllPoints(member, connection));
			var otherMember = connection.GetOtherMember(member);
			var pointsInBothRegions = allPoints.Where(p => domain.TestNumberInclusion(member.Axis.ParameterAtPoint(p)) > 0)
														.Where(p => domain.TestNumberInclusion(otherMember.Axis.ParameterAtPoint(p)) > 0);
			if (pointsInBothRegions == null || pointsInBothRegions.Count() == 0)
			{
				return null;
			}
			return pointsInBothRegions.OrderByDescending(pt => member.Axis.ParameterAtPoint(pt)).First();
		}

		/// <summary>
		/// Gathers the four web/lip corner points plus the axis end point and drops any null entry.
		/// </summary>
		private static List<Triple> GetAllPoints(Member member, Connection connection)
		{
			return new List<Triple>()
			{
				GetLipLipPoint(member,connection),
				GetLipWebPoint(member,connection),
				GetWebWebPoint(member,connection),
				GetWebLipPoint(member,connection),
				GetAxisEndPoint(member,connection)
			}.Where(p => p != null).ToList();
		}

		/// <summary>
		/// The web of this member meets the lip side of the other, so the offset uses the other
		/// member's depth.
		/// </summary>
		private static Triple GetWebLipPoint(Member member, Connection connection)
		{
			return connection.IntersectionPoint + GetMemberNormalComponent(connection.GetOtherMember(member), connection);
		}
		private static Triple GetWebWebPoint(Member member, Connection connection)
		{
			return connection.IntersectionPoint;
		}
		private static Triple GetLipWebPoint(Member member, Connection connection)
		{
			return connection.IntersectionPoint + GetMemberNormalComponent(member, connection);
		}
		/// <summary>
		/// Offsets by both members' depths, giving the corner diagonally opposite the shared
		/// web/web point.
		/// </summary>
		private static Triple GetLipLipPoint(Member member, Connection connection)
		{
			return connection.IntersectionPoint + GetMemberNormalComponent(member, connection) + GetMemberNormalComponent(connection.GetOtherMember(member), connection);
		}

		/// <summary>
		/// Returns a vector along the other member's axis whose component along this member's
		/// scaled normal equals that normal's length. For example, if the normal scaled to 4 is at
		/// 60° to the axis, the dot product is 2 and m·m is 16, giving 8 along the axis. If the two
		/// are parallel, the result equals the scaled normal.
		/// </summary>
		public static Triple GetMemberNormalComponent(Member member, Connection connection, double normalMagnitude = double.NaN)
		{
			// Returns the normal distance of a member from another member where the offset 
			// direction follows the normal of the member (not of the plane of connection)

			Triple userAxis
				= connection.GetOtherMember(member).Axis.DirectionAtPoint(connection.IntersectionPoint).Normalized();
			Triple memberNormal;
			// NaN marks that no magnitude was given. The depth then defaults to the section
			// height, plus the lip width for U sections.
			if (double.IsNaN(normalMagnitude))
			{
				normalMagnitude = member.MemberType.Height;
				StudMemberType studMemberType = member.MemberType as StudMemberType;
				if (studMemberType?.Section == StudSection.U)
				{
					normalMagnitude += studMemberType.LipWidth;
				}
			}

			memberNormal = member.Normal * normalMagnitude;
			return (memberNormal.Dot(memberNormal) / userAxis.Dot(memberNormal)) * userAxis;
		}
		/// <summary>
		/// Returns true when the chosen analytical end lies within tolerance (inclusive) of any
		/// intersection of the two analytical axes.
		/// </summary>
		public override bool ShouldAdjustAxisPoint(Connection connection, Member member, bool startPoint)
		{
			Triple curPoint = startPoint ? member.AnalyticalAxis.Start : member.AnalyticalAxis.End;
			Member otherMember = connection.GetOtherMember(member);
			foreach (var intPt in member.AnalyticalAxis.IntersectWith(otherMember.AnalyticalAxis))
			{
				if (curPoint.DistanceTo(intPt) <= connection.IntersectionTolerance)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// SelectedMemberUnitAxis is the member's direction at the intersection, reversed for the
		/// end point. Theta is measured in radians and folded into [0, π/2], so a member at 135° is
		/// treated as one at 45°.
		/// </summary>
		public override double GetAxisAdjustment(Connection connection, Member member, bool startPoint)
		{

			Triple MemberUnitAxis = member.AnalyticalAxis.DirectionAtPoint(connection.IntersectionPoint).Normalized();

			Triple SelectedMemberUnitAxis = startPoint ? MemberUnitAxis : MemberUnitAxis.Reverse();

			Triple IntersectionPoint = connection.IntersectionPoint;

			StudMemberType memberType = member.MemberType as StudMemberType;
			double memberTypeHeight = memberType.Height;
			double memberTypeDimpleHeight = memberType.DimpleHeight;

			Member otherMember = connection.GetOtherMember(member);
			StudMemberType otherMemberType = otherMember.MemberType as StudMemberType;
			double otherMemberHeight = otherMemberType.Height;
			double otherMemberMaterialThickness = otherMemberType.MaterialThickness;
			double otherMemberDimpleHeight = otherMemberType.DimpleHeight;


			double Theta = member.AnalyticalAxis.DirectionAtPoint(IntersectionPoint).AngleWith(otherMember.AnalyticalAxis.DirectionAtPoint(IntersectionPoint),true);
			Theta = Math.Min(Theta, Math.PI - Theta);

			bool IsPriority = StudInPlaneCondition.IsHigherPriority(member, connection);


			// Perpendicular case. A non-priority member moves 0 or the full other height,
			// depending on which side of the other member's normal it points to. A priority member
			// pulls back by the other's thickness plus clearance. Example with R section, height
			// 6, thickness and clearance 0.0625: -(0.125 + 1) = -1.125.
			if (Math.Abs(Math.PI / 2 - Theta) < RenraNexProject.ActiveProject.AngularTolerance)
			{
				if (!IsPriority)
				{
					if (SelectedMemberUnitAxis.Dot(otherMember.Normal) > 0)
					{
						return 0;
					}
					return otherMemberHeight;
				}
				else
				{
					if (SelectedMemberUnitAxis.Dot(otherMember.Normal) > 0)
					{
						if(otherMemberType.Section == StudSection.R)
						{
							return -1 * (otherMemberMaterialThickness + PerpendicularClearance + 2.0 / 12 * otherMemberHeight);
						}
						return -1 * (otherMemberMaterialThickness + PerpendicularClearance);
					}
					return otherMemberHeight - (otherMemberMaterialThickness + PerpendicularClearance);
				}
			}

			// Oblique case, where priority is not consulted. At 45° with height 6, tan gives
			// yFactor 6. With both dimple heights 0.5, xFactor is 0.5/0.7071 - 0.5 ≈ 0.207.
			double yFactor = memberTypeHeight / Math.Tan(Theta);
			double xFactor = otherMemberDimpleHeight / Math.Sin(Theta) - memberTypeDimpleHeight / Math.Tan(Theta);
			

			bool otherMemberNormalPointsAwayDimpledMember = (otherMember.Normal.Dot(member.Normal) > 0);
			bool otherMemberNormalPointsAwayPriorityMember = (otherMember.Normal.Dot(SelectedMemberUnitAxis) > 0);

			// The height term is added only when the two normals are not aligned. The sign flips
			// when the other normal faces along the selected axis, and DimpleExtension is always
			// added last.
			double innerFactor = otherMemberNormalPointsAwayDimpledMember ? xFactor : xFactor + yFactor;
			
			double adjustment = otherMemberNormalPointsAwayPriorityMember ? -1 * innerFactor : innerFactor;

			adjustment += DimpleExtension;

			return adjustment;
		}

		/// <summary>
		/// Candidates come from the member's own structure and must pass IsValidConnectionTypeFor.
		/// If the other member already has a type, only types of the same width are kept.
		/// </summary>
		public override List<IMemberType> GetValidMemberTypesFor(Connection connection, Member member)
		{
			Member otherMember = connection.GetOtherMember(member);
			//Connection belongs to 2 members. Sharing the same width means StudMemberType needs to exist in both member structures (and match in either case)
			var baseMemberOptions = member.Structure.MemberTypes.Where(mt => IsValidConnectionTypeFor(mt));
			if (otherMember.MemberType != null)
			{
				return baseMemberOptions.Where(mt => mt.Width == otherMember.MemberType.Width).ToList();
			}
			return baseMemberOptions.ToList();
		}

		/// <summary>
		/// Crossing the plane normal with the member's direction gives the in-plane direction
		/// perpendicular to the member. Both orientations are offered.
		/// </summary>
		public override List<Triple> GetValidNormalsFor(Connection connection, Member member)
		{
			Triple connectionNormal = connection.GetPlanarConnectionNormal().Cross(member.Axis.DirectionAtPoint(connection.IntersectionPoint)).Normalized();
			return new List<Triple>
			{
				connectionNormal,
				connectionNormal.Reverse()
			};
		}

		public override bool CanConnect(IEnumerable<Member> members, double distanceTolerance, double planarityTolerance)
		{
			if (!base.CanConnect(members, distanceTolerance, planarityTolerance))
			{
				return false;
			}


			// Each member is compared with the next one, wrapping around, so a pair is checked in
			// both directions. Members without a type are skipped.
			for (int i = 0; i < members.Count(); i++)
			{
				Member thisMember = members.ElementAt(i);
				Member otherMember = members.ElementAt((i + 1) % members.Count());
				if (thisMember.MemberType != null && otherMember.MemberType != null)
				{
					StudMemberType thisMemberType = thisMember.MemberType as StudMemberType;
					StudMemberType otherMemberType = otherMember.MemberType as StudMemberType;
					if (thisMemberType.Width != otherMemberType.Width)
					{
						return false;
					}
				}
			}

			Member member1 = members.ElementAt(0);
			Member member2 = members.ElementAt(1);

			if (AreParallel(member1, member2, planarityTolerance))
			{
				return false;
			}

			// Angles here are in degrees. A pair whose directions at their closest points are
			// within tolerance of 0° or 180° is rejected.
			for (int ii = 0; ii < members.Count(); ii++)
			{
				Member thisMember = members.ElementAt(ii);
				Member otherMember = members.ElementAt((ii + 1) % members.Count());
				Triple directionVectorThisMember = thisMember.AnalyticalAxis.DirectionAtPoint(thisMember.AnalyticalAxis.ClosestPointTo(otherMember.AnalyticalAxis)).Normalized();
				Triple directionVectorOtherMember = otherMember.AnalyticalAxis.DirectionAtPoint(otherMember.AnalyticalAxis.ClosestPointTo(thisMember.AnalyticalAxis)).Normalized();
				double angle = directionVectorThisMember.AngleWith(directionVectorOtherMember, false);
				if (Math.Abs(angle) < RenraNexProject.ActiveProject.AngularTolerance || Math.Abs(angle - 180) < RenraNexProject.ActiveProject.AngularTolerance)
				{
					return false;
				}
			}
			// Each assigned normal must stay within planarityTolerance of 90° to the plane normal
			// formed by the first two members, which means it must lie in that plane. Members
			// without a normal are skipped.
			foreach (Member member in members)
			{
				if (member.Normal != null)
				{
					double angle = Connection.GetPlanarConnectionNormal(members.ElementAt(0), members.ElementAt(1)).AngleWith(member.Normal, false);
					if (Math.Abs(90 - angle) > planarityTolerance)
					{
						return false;
					}
				}
			}

			return true;
		}
	}
}

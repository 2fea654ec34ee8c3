/*
 * Computes punch operations and axis-end adjustments for two stud members that meet in a plane.
 * IsHigherPriority ranks the pair from Priority, whether each member ends at the joint, and which
 * side it meets; the ranking feeds both ComputeMemberOperations and GetAxisAdjustment. The
 * lower-priority member gets lip cuts and notches and the higher one gets swages. Dimple and
 * clearance geometry come from each member's StudMemberType and its stud machine. CanConnect,
 * GetValidMemberTypesFor and GetValidNormalsFor limit the pair to stud types of equal width, with
 * axes that are not parallel and normals lying in the connection plane.
 */
using STUDIO.Core.Geometry;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;
using RenraNex.Projects;
using RenraNex.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Connections
{
	[Serializable]
	[JsonDerivedType(typeof(StudSlottedTrackConnectionType), "RenraNex.Connections.StudSlottedTrackConnectionType")]
	public class StudSlottedTrackConnectionType : ConnectionType
	{
		/// <summary>
		/// Builds a new set on each access, and it holds only StudMemberType.
		/// </summary>
		protected override HashSet<Type> ValidMemberTypeTypes
		{
			get
			{
				return new HashSet<Type> { typeof(StudMemberType) };
			}
		}
		public override string Name { get; set; } = "Stud Slotted Track Connection";
		/// <summary>
		/// When true, IsHigherPriority lets a member that ends at the joint outrank one running
		/// through it, unless it meets on the hard side.
		/// </summary>
		public bool OverridePriority { get; set; } = true;
		/// <summary>
		/// Added beyond each end of the notch range when notch punches are placed.
		/// </summary>
		public double NotchSlop { get; set; } = 0.25;
		/// <summary>
		/// Added beyond each end of the lip-cut range when lip-cut punches are placed.
		/// </summary>
		public double LipCutSlop { get; set; } = 0.25;
		public double SwageSlop { get; set; } = 1.875;
		/// <summary>
		/// Returned negated as the end adjustment for a higher-priority perpendicular member whose
		/// forward axis has a positive component along the other member's normal.
		/// </summary>
		public double DeflectionGap { get; set; } = 0.75;
		/// <summary>
		/// Added to the dimple height of U-section members in ComputeMemberOperations.
		/// </summary>
		public double HoleOffsetInSlot { get; set; } = 0.125;

		[JsonConstructor]
		public StudSlottedTrackConnectionType()
		{

		}

		/// <summary>
		/// A member is terminal when either end of its analytical axis lies within
		/// IntersectionTolerance of the intersection point.
		/// </summary>
		private bool IsTerminal(Member member, Member otherMember, Connection connection)
		{
			var intersectionPoint = connection.IntersectionPoint;
			var isTerminal = false;
			if (member.AnalyticalAxis.Start.DistanceTo(intersectionPoint) < connection.IntersectionTolerance)
			{
				isTerminal = true;
			}
			if (member.AnalyticalAxis.End.DistanceTo(intersectionPoint) < connection.IntersectionTolerance)
			{
				isTerminal = true;
			}
			return isTerminal;
		}

		/// <summary>
		/// Returns the axis direction at the joint, reversed when the joint is at the axis end, so
		/// the vector points from the joined end into the member.
		/// </summary>
		private Triple GetForwardAxis(Member member, Connection connection)
		{
			var forwardAxis = member.AnalyticalAxis.DirectionAtPoint(connection.IntersectionPoint).Normalized();
			if (member.AnalyticalAxis.End.DistanceTo(connection.IntersectionPoint) < connection.IntersectionTolerance)
			{
				forwardAxis = forwardAxis.Reverse();
			}
			return forwardAxis;
		}

		/// <summary>
		/// Counts as a hard-side connection when the forward axis has a negative component along
		/// the other member's Normal.
		/// </summary>
		private bool ConnectsOnHardSide(Member member, Member otherMember, Connection connection)
		{
			var forwardAxis = GetForwardAxis(member, connection);
			var dotProduct = forwardAxis.Dot(otherMember.Normal);
			return dotProduct < 0;
		}

		/// <summary>
		/// Higher Priority wins. On a tie, the member that ends at the joint wins over one that
		/// does not; if both or neither end there, hash codes decide. With OverridePriority, a
		/// member with Priority 1 that ends at the joint, not on its hard side, beats a member with
		/// Priority 5 running through the joint.
		/// </summary>
		public bool IsHigherPriority(Member member, Member otherMember, Connection connection)
		{
			var current = member;
			var other = otherMember;
			var terminal = IsTerminal(current, other, connection);
			var currentHardSide = ConnectsOnHardSide(current, other, connection);
			var otherTerminal = IsTerminal(other, current, connection);
			var otherHardSide = ConnectsOnHardSide(other, current, connection);
			var higherPriority = current.Priority > other.Priority;
			if (current.Priority == other.Priority)
			{
				if (terminal == otherTerminal)
				{
					higherPriority = current.GetHashCode() >= other.GetHashCode();
				}
				else higherPriority = terminal;
			}
			if (OverridePriority)
			{
				if (terminal && !otherTerminal && !currentHardSide)
				{
					higherPriority = true;
				}
				else if (!terminal && otherTerminal && !otherHardSide) higherPriority = false;
			}
			return higherPriority;
		}

		/// <summary>
		/// Only members[0] and members[1] are used, and each is handled once against the other. The
		/// result maps each member to its list of punch operations.
		/// </summary>
		public override Dictionary<Member, List<IOperation>> ComputeMemberOperations(Connection connection)
		{
			var memberOperations = new Dictionary<Member, List<IOperation>>();

			var members = connection.Members;
			var memberCount = 2;

			var point = connection.IntersectionPoint;
			// The angle between the two normals in radians drives all of the trigonometry below;
			// it must not be 0 or π, because the sine and tangent divisions would blow up.
			var angle = members[0].Normal.AngleWith(members[1].Normal, radians: true);
			for (int i = 0; i < memberCount; i++)
			{
				var operations = new List<IOperation>();
				var member = members[i];
				var otherMember = members[(i + 1) % memberCount];
				var memberType = member.MemberType as StudMemberType;
				var otherMemberType = otherMember.MemberType as StudMemberType;

				var qFS = memberType.StudMachine?.GetOperation("FlangeSlot") as FlangeSlotPunch;
				var qWeb = memberType.StudMachine?.GetOperation("Web") as WebThreePunch;
				var qEndTruss = memberType.StudMachine?.GetOperation("EndTruss") as EndTrussPunch;
				var qLipCut = memberType.StudMachine?.GetOperation("LipCut") as LipCutPunch;
				var qNotch = memberType.StudMachine?.GetOperation("Notch") as NotchPunch;
				var qSwage = memberType.StudMachine?.GetOperation("Swage") as SwageOperation;

				// These two flags describe the other member's relation to the joint; the notch and
				// lip-cut rules below test them.
				var terminal = IsTerminal(otherMember, member, connection);
				var otherHardSide = ConnectsOnHardSide(otherMember, member, connection);
				var higherPriority = IsHigherPriority(member, otherMember, connection);

				var height = memberType.Height;
				var otherHeight = otherMemberType.Height;
				// Without a machine, the dimple line is taken at half the member height. U
				// sections move it further by the slot hole offset and the flange slot's vertical
				// offset.
				var dimpleHeight = memberType.Machine != null ? memberType.DimpleHeight : memberType.Height / 2;
				if (memberType.Section == StudSection.U)
				{
					dimpleHeight += HoleOffsetInSlot;
					if (qFS != null) dimpleHeight += qFS.VerticalOffset;
				}
				var otherDimpleHeight = otherMemberType.Machine != null ? otherMemberType.DimpleHeight : otherMemberType.Height / 2;
				if (otherMemberType.Section == StudSection.U)
				{
					otherDimpleHeight += HoleOffsetInSlot;
					var otherFS = otherMemberType.StudMachine?.GetOperation("FlangeSlot") as FlangeSlotPunch;
					if (otherFS != null)
						otherDimpleHeight += otherFS.VerticalOffset;
				}
				// These are the distances along each normal that carry the intersection point to
				// the crossing of the two dimple lines. At 90° they reduce to x = dimpleHeight and
				// y = otherDimpleHeight.
				var x = (dimpleHeight / Math.Sin(angle) - otherDimpleHeight / Math.Tan(angle)) / Math.Sin(angle);
				var y = (otherDimpleHeight / Math.Sin(angle) - dimpleHeight / Math.Tan(angle)) / Math.Sin(angle);

				var delta = member.Normal * x + otherMember.Normal * y;
				var newPoint = point + delta;

				// The distance along the axis where the fastening punch goes: a flange slot for U
				// sections and a web punch for other sections. The notch, lip-cut and swage
				// placements fall back to this same position.
				var parameter = member.Axis.ParameterAtPoint(newPoint) * member.Axis.Length;
				if (memberType.Section == StudSection.U)
				{
					if (qFS != null)
						operations.Add(new StudOperation(qFS, parameter));
				}
				else
				{
					if (qWeb != null)
						operations.Add(new StudOperation(qWeb, parameter));
				}

				// The end truss punch is added only when the joint is off square by more than
				// PlanarityTolerance degrees, at 0 or member.Length depending on which end meets
				// the joint.
				if (qEndTruss != null && Math.Abs(90 - angle * 180 / Math.PI) > connection.PlanarityTolerance)
				{
					if (member.AnalyticalAxis.Start.DistanceTo(point) < connection.IntersectionTolerance)
					{
						operations.Add(new StudOperation(qEndTruss, 0));
					}
					else if (member.AnalyticalAxis.End.DistanceTo(point) < connection.IntersectionTolerance)
					{
						operations.Add(new StudOperation(qEndTruss, member.Length));
					}
				}
				if (qLipCut != null)
				{
					// The lip-cut range runs from twice the dimple offset to a point one member
					// height along the normal, when the members are square. Both ends are clamped
					// to the member length.
					var slottedPoint = newPoint + delta;

					var distToCenter = height / (Math.Sin(angle) * Math.Tan(angle));
					var deflection = distToCenter * Math.Cos(angle) + height;
					var endPoint = point + member.Normal * deflection + otherMember.Normal * distToCenter * -1;

					var param = member.Axis.ParameterAtPoint(slottedPoint) * member.Axis.Length;
					param = Math.Min(Math.Max(param, 0), member.Length);
					var endPointParam = member.Axis.ParameterAtPoint(endPoint) * member.Axis.Length;
					endPointParam = Math.Min(Math.Max(endPointParam, 0), member.Length);
					// Only lower-priority C-section members get lip cuts, and not when the other
					// member ends at the joint on its hard side.
					if (!higherPriority && memberType.Section == StudSection.C && (!terminal || !otherHardSide))
					{
						var qLength = qLipCut.Length;
						var slop = LipCutSlop;
						var locations = Utility.Utility.GetOperationLocationsForRange(param, endPointParam, slop, qLength, slop);
						locations = locations.Where(l => l >= 0 && l <= member.Axis.Length).ToArray();
						if (locations.Length == 1)
						{
							var minParam = Math.Min(param, endPointParam);
							var maxParam = Math.Max(param, endPointParam);
							// With a single location, a range that touches the start is covered
							// from the start: the punch center is set so that its far edge reaches
							// maxParam + slop. For maxParam 3, slop 0.25 and punch length 2, the
							// center is at 2.25. A range that touches the end is mirrored, and any
							// other range is centered.
							if (minParam <= 0)
							{
								operations.Add(new StudOperation(qLipCut, maxParam + slop - 0.5 * qLength));
							}
							else if (maxParam >= member.Axis.Length)
							{
								operations.Add(new StudOperation(qLipCut, minParam - slop + 0.5 * qLength));
							}
							else
							{
								operations.Add(new StudOperation(qLipCut, (param + endPointParam) / 2));
							}
						}
						else if (locations.Length > 0)
						{
							foreach (var l in locations)
							{
								operations.Add(new StudOperation(qLipCut, l));
							}
						}
						else
						{
							// When no location falls on the member, the punch goes at the dimple
							// position.
							operations.Add(new StudOperation(qLipCut, parameter));
						}
					}
				}
				if (qNotch != null)
				{
					var endPoint = point;

					var distToCenter = otherHeight / (Math.Sin(angle) * Math.Tan(angle));
					var deflection = distToCenter * Math.Cos(angle) + otherHeight;
					// The notch range runs from the intersection point to a point offset by the
					// other member's height, which marks how far the other member's body reaches
					// across this one.
					var slottedPoint = point + member.Normal * distToCenter * -1 + otherMember.Normal * deflection;

					var param = member.Axis.ParameterAtPoint(endPoint) * member.Axis.Length;
					param = Math.Min(Math.Max(param, 0), member.Length);
					var endPointParam = member.Axis.ParameterAtPoint(slottedPoint) * member.Axis.Length;
					endPointParam = Math.Min(Math.Max(endPointParam, 0), member.Length);

					// Notches go only on the lower-priority member, and not when the other member
					// ends at the joint without meeting on its hard side.
					if (!higherPriority && (!terminal || otherHardSide))
					{
						var qLength = qNotch.Length;
						var slop = NotchSlop;
						var locations = Utility.Utility.GetOperationLocationsForRange(param, endPointParam, slop, qLength, slop);
						locations = locations.Where(l => l >= 0 && l <= member.Axis.Length).ToArray();
						if (locations.Length == 1)
						{
							var minParam = Math.Min(param, endPointParam);
							var maxParam = Math.Max(param, endPointParam);
							if (minParam <= 0)
							{
								operations.Add(new StudOperation(qNotch, maxParam + slop - 0.5 * qLength));
							}
							else if (maxParam >= member.Axis.Length)
							{
								operations.Add(new StudOperation(qNotch, minParam - slop + 0.5 * qLength));
							}
							else
							{
								operations.Add(new StudOperation(qNotch, (param + endPointParam) / 2));
							}
						}
						else if (locations.Length > 0)
						{
							foreach (var l in locations)
							{
								operations.Add(new StudOperation(qNotch, l));
							}
						}
						else
						{
							operations.Add(new StudOperation(qNotch, parameter));
						}
					}
				}
				if (qSwage != null)
				{
					var endPoint = point;

					var distToCenter = otherHeight / (Math.Sin(angle) * Math.Tan(angle));
					var deflection = distToCenter * Math.Cos(angle) + otherHeight;
					var slottedPoint = point + member.Normal * distToCenter * -1 + otherMember.Normal * deflection;

					var param = member.Axis.ParameterAtPoint(endPoint) * member.Axis.Length;
					param = Math.Min(Math.Max(param, 0), member.Length);
					var endPointParam = member.Axis.ParameterAtPoint(slottedPoint) * member.Axis.Length;
					endPointParam = Math.Min(Math.Max(endPointParam, 0), member.Length);

					// Swages use the same range as notches but go only on the higher-priority
					// member, with an edge allowance of a fifth of the punch length.
					if (higherPriority)
					{
						var qLength = qSwage.Length;
						var slop = SwageSlop;
						slop = 1.88;
						var locations = Utility.Utility.GetOperationLocationsForRange(param, endPointParam, slop, qLength, qLength * 0.2);
						locations = locations.Where(l => l >= 0 && l <= member.Axis.Length).ToArray();
						if (locations.Length == 1)
						{
							var minParam = Math.Min(param, endPointParam);
							var maxParam = Math.Max(param, endPointParam);
							if (minParam <= 0)
							{
								operations.Add(new StudOperation(qSwage, maxParam + slop - 0.5 * qLength));
							}
							else if (maxParam >= member.Axis.Length)
							{
								operations.Add(new StudOperation(qSwage, minParam - slop + 0.5 * qLength));
							}
							else
							{
								operations.Add(new StudOperation(qSwage, (param + endPointParam) / 2));
							}
						}
						else if (locations.Length > 0)
						{
							foreach (var l in locations)
							{
								operations.Add(new StudOperation(qSwage, l));
							}
						}
						else
						{
							operations.Add(new StudOperation(qSwage, parameter));
						}
					}
				}

				memberOperations[member] = operations;
			}

			return memberOperations;
		}

		/// <summary>
		/// Returns true when the chosen end lies within tolerance of any point where the two
		/// analytical axes intersect.
		/// </summary>
		public override bool ShouldAdjustAxisPoint(Connection connection, Member member, bool startPoint)
		{
			var point = startPoint ? member.AnalyticalAxis.Start : member.AnalyticalAxis.End;
			var other = connection.GetOtherMember(member);
			foreach (var intersection in member.AnalyticalAxis.IntersectWith(other.AnalyticalAxis))
			{
				if (point.DistanceTo(intersection) <= connection.IntersectionTolerance)
				{
					return true;
				}
			}
			return false;
		}

		public override double GetAxisAdjustment(Connection connection, Member member, bool startPoint)
		{
			// Forward points from the chosen end into the member, so its dot product with the
			// other member's normal tells which side of the other member this end approaches from.
			var direction = member.AnalyticalAxis.DirectionAtPoint(connection.IntersectionPoint).Normalized();
			var forward = startPoint ? direction : direction.Reverse();
			var otherMember = connection.GetOtherMember(member);

			var memberType = member.MemberType as StudMemberType;
			var otherMemberType = otherMember.MemberType as StudMemberType;
			var height = memberType.Height;
			var dimpleHeight = memberType.Machine != null ? memberType.DimpleHeight : memberType.Height / 2;

			if (memberType.Section == StudSection.U)
			{
				var fs = memberType.StudMachine?.GetOperation("FlangeSlot") as FlangeSlotPunch;
				if (fs != null)
					dimpleHeight += fs.VerticalOffset;
			}
			var otherDimpleHeight = otherMemberType.Machine != null ? otherMemberType.DimpleHeight : otherMemberType.Height / 2;
			if (otherMemberType.Section == StudSection.U)
			{
				var otherFS = otherMemberType.StudMachine?.GetOperation("FlangeSlot") as FlangeSlotPunch;
				if (otherFS != null)
					otherDimpleHeight += otherFS.VerticalOffset;
			}

			var point = connection.IntersectionPoint;
			var angle = member.AnalyticalAxis.DirectionAtPoint(point).AngleWith(otherMember.AnalyticalAxis.DirectionAtPoint(point), true);
			// The angle between the axes is folded into 0 to π/2, so crossing directions do not
			// matter.
			angle = Math.Min(angle, Math.PI - angle);

			var higherPriority = IsHigherPriority(member, otherMember, connection);

			// Near square joints use fixed values. The lower-priority member gets 0 or the other
			// member's height. The higher-priority member gets -DeflectionGap, or the other
			// member's height less its own material thickness.
			if (Math.Abs(Math.PI / 2 - angle) < RenraNexProject.ActiveProject.AngularTolerance)
			{
				if (!higherPriority)
				{
					if (forward.Dot(otherMember.Normal) > 0)
						return 0;

					return otherMemberType.Height;
				}
				else
				{
					if (forward.Dot(otherMember.Normal) > 0)
						return -1 * DeflectionGap;

					return otherMemberType.Height - memberType.MaterialThickness;
				}
			}

			// At 60°, with both dimple heights 2 and height 4, term2 is 2.309 − 1.155 = 1.155.
			// Normals pointing the same way keep term2 alone; otherwise height/tan is added. The
			// result is negated when forward points along the other normal, and a clearance of
			// 0.35, or 0.75 for U sections, is then added.
			var tangent2 = height / Math.Tan(angle);
			var term2 = otherDimpleHeight / Math.Sin(angle) - dimpleHeight / Math.Tan(angle);
			var adjustment = member.Normal.Dot(otherMember.Normal) > 0 ? term2 : term2 + tangent2;
			adjustment = forward.Dot(otherMember.Normal) > 0 ? -1 * adjustment : adjustment;

			var clearance = 0.35;
			if (memberType.Section == StudSection.U)
			{
				clearance = 0.75;
			}
			adjustment += clearance;

			return adjustment;
		}

		public override List<IMemberType> GetValidMemberTypesFor(Connection connection, Member member)
		{
			// Starts from the structure's member types that are valid for this connection type.
			// When the other member already has a type, the list is narrowed to types of the same
			// width.
			var stdList = member.Structure.MemberTypes.Where(mt => IsValidConnectionTypeFor(mt)).ToList();
			var otherMember = connection.GetOtherMember(member);
			if (otherMember.MemberType != null)
			{
				var otherMemberType = otherMember.MemberType as StudMemberType;
				return stdList.Where(mt => mt.Width == otherMemberType.Width).ToList();
			}
			return stdList;
		}

		public override List<Triple> GetValidNormalsFor(Connection connection, Member member)
		{
			var connectionNormal = connection.GetPlanarConnectionNormal();
			// Crossing the connection plane normal with the axis direction gives an in-plane
			// normal perpendicular to the member. Both orientations are offered.
			var normal = connectionNormal.Cross(member.Axis.DirectionAtPoint(connection.IntersectionPoint)).Normalized();
			return new List<Triple> { normal, normal.Reverse() };
		}

		public override bool CanConnect(IEnumerable<Member> members, double distanceTolerance, double planarityTolerance)
		{
			if (!base.CanConnect(members, distanceTolerance, planarityTolerance))
				return false;

			// Each member is compared with the next, wrapping at the end; pairs where either type
			// is unassigned are skipped.
			for (int i = 0; i < members.Count(); i++)
			{
				var memberA = members.ElementAt(i);
				var memberB = members.ElementAt((i + 1) % members.Count());
				var memberTypeA = memberA.MemberType as StudMemberType;
				var memberTypeB = memberB.MemberType as StudMemberType;
				if (memberA.MemberType != null && memberB.MemberType != null)
				{
					if (memberTypeA.Width != memberTypeB.Width)
						return false;
				}
			}

			// Rejects pairs whose axis directions are parallel or anti-parallel within the
			// project's AngularTolerance.
			for (int i = 0; i < members.Count(); i++)
			{
				var memberA = members.ElementAt(i);
				var memberB = members.ElementAt((i + 1) % members.Count());
				var axisA = memberA.AnalyticalAxis;
				var axisB = memberB.AnalyticalAxis;
				var directionA = axisA.DirectionAtPoint(axisA.ClosestPointTo(axisB)).Normalized();
				var directionB = axisB.DirectionAtPoint(axisB.ClosestPointTo(axisA)).Normalized();
				var angle = directionA.AngleWith(directionB);
				if (Math.Abs(angle) < RenraNexProject.ActiveProject.AngularTolerance ||
					Math.Abs(angle - 180) < RenraNexProject.ActiveProject.AngularTolerance)
					return false;
			}

			//normal check
			foreach (var member in members)
			{
				if (member.Normal != null)
				{
					// Each member's normal must be within planarityTolerance of perpendicular to
					// the plane formed by the first two members.
					var normal = Connection.GetPlanarConnectionNormal(members.ElementAt(0), members.ElementAt(1));
					var angle = normal.AngleWith(member.Normal);
					if (Math.Abs(90 - angle) > planarityTolerance)
						return false;
				}
			}

			return true;
		}

		public override void Scale(double factor)
		{
			NotchSlop *= factor;
			DeflectionGap *= factor;
			LipCutSlop *= factor;
		}

	}
}

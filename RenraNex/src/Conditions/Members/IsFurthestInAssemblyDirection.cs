/*
 * Tests whether a member is among those lying furthest along Direction within its planar assembly.
 * Check turns the 2D direction into 3D in the assembly plane, lets MemberDirectionalComparer pick
 * the single furthest member, and then GetFurthestMembers collects every member whose position
 * along that direction is within Tolerance of it, so tied members all pass.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Assemblies;
using RenraNex.Comparers.Members;
using RenraNex.Members;
using RenraNex.Projects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Members
{
	[Serializable]
	public class IsFurthestInAssemblyDirection : Condition<Member>
	{
		public Vector2d Direction { get; set; }
        public double Tolerance { get; set; }
		public double AxisEvaluationParameter { get; set; }

        [JsonConstructor]
        public IsFurthestInAssemblyDirection(Vector2d direction, double axisEvaluationParameter, double tolerance)
		{
			Direction = direction;
			AxisEvaluationParameter = axisEvaluationParameter;
			Tolerance = tolerance;
		}

        public IsFurthestInAssemblyDirection(Vector2d direction, double axisEvaluationParameter)
        {
            Direction = direction;
            AxisEvaluationParameter = axisEvaluationParameter;
            // The tolerance is read from the active project once, when the condition is built, not
            // each time it is checked.
            Tolerance = RenraNexProject.ActiveProject.DistanceTolerance;
        }

        public override bool Check(Member member)
		{
			// Members outside a planar assembly have no plane to measure in, so they fail.
			if (member.Assembly is not IPlanarAssembly planarAssembly)
				return false;

			List<Member> members = planarAssembly.GetMembers();
			Vector3d direction3d = Direction.To3d(planarAssembly.Plane);
            // (-Y, X) is Direction turned a quarter turn in the plane, giving the comparer a
            // perpendicular direction as well.
            Vector3d direction3dNormal = new Vector2d(-Direction.Y, Direction.X).To3d(planarAssembly.Plane);
            MemberDirectionalComparer memberDirectionalComparer = new MemberDirectionalComparer(direction3d, direction3dNormal, AxisEvaluationParameter, Tolerance);

			// Sorting descending with the comparer and taking the first gives its greatest member;
			// an empty member list would make First throw.
			Member furthest = members.OrderByDescending(m => m, memberDirectionalComparer).First();

			// Ids are compared rather than references, so a different instance of the same member
			// still matches.
			return GetFurthestMembers(furthest, members, planarAssembly).Select(m => m.Id).Contains(member.Id);
		}

		private List<Member> GetFurthestMembers(Member furthest, List<Member> members, IPlanarAssembly planarAssembly)
		{
			Vector3d direction3d = Direction.To3d(planarAssembly.Plane);
			// The axis point at AxisEvaluationParameter is treated as a position vector, and its
			// dot with direction3d gives its coordinate along that direction.
			double furthestX = ((Vector3d)furthest.Axis.Analytical.PointAtParameter(AxisEvaluationParameter)).Dot(direction3d);

			List<Member> furthestMembers = new List<Member>();

			foreach (Member member in members)
			{
				double memberX = ((Vector3d)member.Axis.Analytical.PointAtParameter(AxisEvaluationParameter)).Dot(direction3d);

				// Strict comparison: with a unit direction, the furthest member at 5000 and
				// Tolerance 1, a member at 4999.5 is kept and one at 4999 is not.
				if (Math.Abs(furthestX - memberX) < Tolerance)
					furthestMembers.Add(member);
			}

			return furthestMembers;
		}
	}
}

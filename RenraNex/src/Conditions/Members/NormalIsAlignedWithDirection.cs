/*
 * Tests whether a member's axis normal at parameter 0 lies within AngleRange of a fixed Direction,
 * with an option to accept the reversed normal too.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Text.Json.Serialization;

namespace RenraNex.Conditions.Members
{
	[Serializable]
	public class NormalIsAlignedWithDirection : Condition<Member>
	{
		public Vector3d Direction { get; set; }
		public bool AcceptReverse { get; set; }
		public Domain AngleRange { get; set; } = new Domain(-0.01, 0.01);


		[JsonConstructor]
		public NormalIsAlignedWithDirection(Vector3d direction, bool acceptReverse, Domain angleRange)
		{
			Direction = direction;
			AcceptReverse = acceptReverse;
			AngleRange = angleRange;
		}

		public NormalIsAlignedWithDirection(Vector3d direction, bool acceptReverse)
		{
			Direction = direction;
			AcceptReverse = acceptReverse;
		}

		public override bool Check(Member member)
		{
			// Unlike the assembly variant, Direction is used exactly as given, with no plane
			// orientation and no normalizing.
			Vector3d normalDir = member.Axis.NormalAt(0);

			double angle = Math.Min(Direction.AngleTo(normalDir), normalDir.AngleTo(Direction));

			if (AngleRange.TestNumberInclusion(angle) > 0)
				return true;

			if (AcceptReverse)
			{
				// With AcceptReverse, a normal at pi from Direction measures 0 once reversed and
				// so passes the default range.
				normalDir = normalDir.Reverse();

				angle = Math.Min(Direction.AngleTo(normalDir), normalDir.AngleTo(Direction));

				if (AngleRange.TestNumberInclusion(angle) > 0)
					return true;
			}

			return false;
		}
	}
}

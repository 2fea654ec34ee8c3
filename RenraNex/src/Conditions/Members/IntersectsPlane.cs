using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;

namespace RenraNex.Conditions.Members
{
	/// <summary>
	/// Condition to check if a member intersects a plane, to a given distance.
	/// </summary>
	[System.Serializable]
	public class IntersectsPlane : Condition<Member>
	{
		public Plane Plane { get; set; }

		/// <summary>
		/// Distance to check for
		/// </summary>
		public double Tolerance { get; set; }

		/// <inheritdoc/>
		public IntersectsPlane(Plane plane, double tolerance)
		{
			Plane = plane;
			Tolerance = tolerance;
		}

		/// <inheritdoc/>
		public override bool Check(Member value)
		{
			// The same tolerance is used for both intersection tolerances; an axis lying in the
			// plane can still give hits.
			CurvePlane.Intersect(value.Axis.Analytical, Plane, Tolerance, Tolerance, out var hits);
			return hits.Count != 0;
		}
	}
}

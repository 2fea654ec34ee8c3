/*
 * Gives hollow-section members mitered ends. Each axis segment takes its start and end cutting
 * planes from the Miter operations lying on it, and falls back to the base visualizer's square
 * planes where no miter applies.
 */
using Rhino.Geometry;
using RenraNex.Members;
using RenraNex.Systems.HSS.Features;
using STUDIO.RhinoCommon.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexRhinoCommon.Visualization
{
	public class HssVisualizer : RhinoMemberTypeVisualizer
	{
		protected override Plane GetStartPlane(Member member, MemberSegment segment)
		{
			// Picks the lowest-located miter in the first half of the segment domain. The end
			// plane mirrors this with the highest miter in the second half.
			var miter = GetSegmentMiters(member, segment)
				.Where(m => m.Location < segment.Domain.RemapParameterToValue(0.5))
				.OrderBy(m => m.Location)
				.FirstOrDefault();

			return miter is null ? base.GetStartPlane(member, segment) : miter.Plane.ToRhinoPlane();
		}

		protected override Plane GetEndPlane(Member member, MemberSegment segment)
		{
			var miter = GetSegmentMiters(member, segment)
				.Where(m => m.Location > segment.Domain.RemapParameterToValue(0.5))
				.OrderByDescending(m => m.Location)
				.FirstOrDefault();

			return miter is null ? base.GetEndPlane(member, segment) : miter.Plane.ToRhinoPlane();
		}

		/// <summary>
		/// A miter within 0.001 of the segment domain counts as on the segment.
		/// </summary>
		private IEnumerable<Miter> GetSegmentMiters(Member member, MemberSegment segment) =>
			member.Operations
				.OfType<Miter>()
				.Where(m => segment.Domain.Contains(m.Location, 0.001) != STUDIO.Core.Geometry.Enums.Containment.Outside);
	}
}

/*
 * Base for bay patterns: it keeps only bounded faces at least MinimumBayWidth wide, sorts them by
 * their leftmost X, and leaves strategy assignment to subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Regions.FillStrategies.Truss.TrussBayPattern
{
	[Serializable]
	[JsonConverter(typeof(InterfaceJsonConverter<TrussBayPattern>))]
	public abstract class TrussBayPattern: IScalable
	{
		public double MinimumBayWidth { get; set; }

		public TrussBayPattern(double minimumBayWidth)
		{
			MinimumBayWidth = minimumBayWidth;
		}

		public abstract List<TrussBay> CreateBays(Dcel<Point2d, Line2d> dcel);

		/// <summary>
		/// Faces without an outer component, such as the unbounded outer face, are skipped before
		/// their width is measured.
		/// </summary>
		protected List<IFace<Point2d, Line2d>> GetOrderedFaces(Dcel<Point2d, Line2d> dcel) =>
			dcel.Faces
				.Where(f => f.OuterComponent is not null)
				.Where(f => GetFaceWidth(f) >= MinimumBayWidth)
				.OrderBy(f => f.OuterRing
					.Select(he => he.Origin.Location)
					.OrderBy(pt => pt.X)
					.First()
					.X)
				.ToList();

		/// <summary>
		/// Width is the X extent of the face's vertices, so a slanted face is measured by its
		/// horizontal span.
		/// </summary>
		protected double GetFaceWidth(IFace<Point2d, Line2d> face) =>
			new Domain(face.OuterRing.Select(he => he.Origin.Location.X))
				.Size;

		public virtual void Scale(double factor)
		{
			MinimumBayWidth *= factor;
		}
	}
}

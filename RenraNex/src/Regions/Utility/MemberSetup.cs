using RenraNex.Members;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Pipeline.Members;
using RenraNex.Regions.Pipeline.Members.AxisInitializers;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Regions.Utility
{
	/// <summary>
	/// Member setup.
	/// </summary>
	[Serializable]
	public class MemberSetup
	{
		/// <summary>
		/// The member priority.
		/// </summary>
		public int Priority { get; set; }

		/// <summary>
		/// The member's x justification.
		/// </summary>
		public XJustification XJustification { get; set; } = XJustification.Center;

		/// <summary>
		/// The member's y justification.
		/// </summary>
		public YJustification YJustification { get; set; }

		/// <summary>
		/// The member normal. If this is left unspecified, defaults to axis normal in the XY plane.
		/// </summary>
		public Vector3d Normal { get; set; }

		/// <summary>
		/// The member's type uid.
		/// </summary>
		public Guid MemberTypeId { get; set; } = Guid.Empty;

		/// <summary>
		/// Constructor.
		/// </summary>
		public MemberSetup(Vector3d normal, Guid memberTypeId, int priority, XJustification xJustification, YJustification yJustification)
		{
			// Normal may be null here; BuildAndAdd then derives it from the axis.
			Normal = normal;
			MemberTypeId = memberTypeId;
			Priority = priority;
			XJustification = xJustification;
			YJustification = yJustification;
		}

		/// <summary>
		/// Constructor. Sets the y justification to bottom by default.
		/// </summary>
		public MemberSetup(Vector3d normal, Guid memberTypeId, int priority)
			: this(normal, memberTypeId, priority, XJustification.Center, YJustification.Bottom)
		{

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public MemberSetup()
		{
		}

		/// <summary>
		/// The member modifiers.
		/// </summary>
		public List<IMemberModifier> Modifiers { get; set; } = new List<IMemberModifier>();

		/// <summary>
		/// Whether or not the member can be merged after it is built.
		/// </summary>
		public bool AllowMerge { get; set; } = true;


		/// <summary>
		/// Duplicates this member setup.
		/// </summary>
		/// <returns>The duplicate of this member setup.</returns>
		public MemberSetup Duplicate()
		{
			// Modifiers are copied into a new list, so adding or removing modifiers on the copy
			// leaves this setup's list unchanged; the modifier objects themselves are shared.
			return new MemberSetup()
			{
				Normal = Normal?.Duplicate(),
				MemberTypeId = MemberTypeId,
				Priority = Priority,
				XJustification = XJustification,
				YJustification = YJustification,
				Modifiers = Modifiers.ToList(),
				AllowMerge = AllowMerge,
			};
		}

		/// <summary>
		/// Builds a member an adds it to the region builder.
		/// </summary>
		/// <param name="edge">The edge to build the member on.</param>
		/// <param name="rb">The region builder.</param>
		public void BuildAndAdd(HalfEdge2d edge, IRegionBuilder rb, List<IMemberModifier> extraMod = null)
		{
			// Wraps the half-edge so the member's axis comes from that edge.
			BuildAndAdd(new EdgeAxisInitializer(edge), rb, extraMod);
		}

		/// <summary>
		/// Builds a member an adds it to the region builder.
		/// </summary>
		/// <param name="axis2d">The axis to build the member on.</param>
		/// <param name="rb">The region builder.</param>
		public void BuildAndAdd(Line2d axis2d, IRegionBuilder rb, List<IMemberModifier> extraMod = null)
		{
			// Wraps the line so the member's axis comes from that line.
			BuildAndAdd(new LineAxisInitializer(axis2d), rb, extraMod);
		}

		/// <summary>
		/// Builds a member an adds it to the region builder.
		/// </summary>
		/// <param name="axisInitializer">The axis initializer.</param>
		/// <param name="rb">The region builder.</param>
		public void BuildAndAdd(IAxisInitializer axisInitializer, IRegionBuilder rb, List<IMemberModifier> extraMod = null)
		{
			// Works on a copy so that filling in a missing normal for one axis does not stick to
			// this setup and carry over to later axes.
			var setup = Duplicate();
			// A null normal is derived from the axis direction: its normal, reversed, normalised,
			// and lifted to 3D.
			if (setup.Normal == null)
				setup.Normal = axisInitializer.ToRay().Direction.GetNormal().Reverse().Normalized().To3d();

			// The pipeline receives the copy, so any changes it makes to the setup do not reach
			// this instance.
			MemberPipeline.Run(axisInitializer, rb, setup, extraMod);
		}
	}
}

/*
 * Routes every visualization request for a member to a visualizer chosen by the runtime type of
 * its member type. The shared base visualizer is used when that type has no entry or the member
 * type is null. Each visualizer is a single static instance reused for all members, so visualizers
 * must not hold per-member state.
 */
using Rhino.Geometry;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;
using RenraNex.Systems.HSS.MemberTypes;
using System;
using System.Collections.Generic;

namespace RenraNexRhinoCommon.Visualization
{
	public static class RhinoMemberVisualizer
	{
		/// <summary>
		/// Keys match exact runtime types, so a subclass of a listed member type gets the default
		/// visualizer.
		/// </summary>
		private static Dictionary<Type, IRhinoMemberTypeVisualizer> Visualizers =
			new Dictionary<Type, IRhinoMemberTypeVisualizer>()
			{
				{ typeof(StudMemberType), new StudVisualizer() },
				{ typeof(HssMemberType), new HssVisualizer() }
			};

		private static IRhinoMemberTypeVisualizer DefaultVisualizer =
			new RhinoMemberTypeVisualizer();

		public static Mesh GetMesh(Member member, MemberMeshDetailLevel detailLevel)
		{
			var visualizer = GetVisualizer(member);

			return visualizer?.GetMesh(member, detailLevel);
		}

		public static List<Brep> GetBreps(Member member, MemberMeshDetailLevel detailLevel)
		{
			var visualizer = GetVisualizer(member);

			// When no visualizer comes back, the list-returning requests give an empty list rather
			// than null, while the mesh and label requests return null.
			return visualizer?.GetBreps(member, detailLevel) ?? new List<Brep>();
		}

		public static List<Curve> GetOutline(Member member, MemberMeshDetailLevel detailLevel)
		{
			var visualizer = GetVisualizer(member);

			return visualizer?.GetOutline(member, detailLevel) ?? new List<Curve>();
		}

		public static List<Curve> GetCurves(Member member)
		{
			var visualizer = GetVisualizer(member);

			return visualizer?.GetCurves(member) ?? new List<Curve>();
		}

		public static TextEntity GetLabel(Member member)
		{
			var visualizer = GetVisualizer(member);

			return visualizer?.GetLabel(member);
		}

		private static IRhinoMemberTypeVisualizer GetVisualizer(Member member)
		{
			var memberType = member.MemberType?.GetType();

			if (memberType is not null && Visualizers.TryGetValue(memberType, out var visualizer))
			{
				return visualizer;
			}

			return DefaultVisualizer;
		}
	}
}

/*
 * Region-wide step that hands every member of the region, with the region plane, to
 * MemberBestPracticizer.Apply; it holds no settings of its own.
 */
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using RenraNex.Assemblies.Helpers;
using RenraNex.Members;
using RenraNex.Regions.Pipeline;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Modify;

[Serializable]
[JsonDerivedType(typeof(StandardNaming), "RenraNex.Regions.Strategies.Modify.StandardNaming")]
public class StandardNaming : RegionStrategy
{
	[JsonConstructor]
	public StandardNaming()
	{
		base.Name = "Standard Naming";
	}

	public override void Execute(IRegionBuilder rb)
	{
		MemberBestPracticizer.Apply(rb.Region.Members, rb.Region.Plane, string.Empty, 0.5);
	}

	/// <summary>
	/// No length-based state, so scaling does nothing.
	/// </summary>
	public override void Scale(double factor)
	{
	}
}

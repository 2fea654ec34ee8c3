/*
 * Plugs XYPoint locations into the generic point and series operation generators. Each class hands
 * its constructor arguments to its base unchanged. It answers the base's GetPointAt by delegating
 * to XYPointHelper, so both generators resolve a location to the same point. The JsonDerivedType
 * attributes register each class under its full type name as the type discriminator for
 * System.Text.Json polymorphic serialization.
 */
using System;
using System.Text.Json.Serialization;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Connections.DetailGenerators;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Operations.Parametrics.Pointing;

namespace RenraNex.Connections.DetailGenerators
{
	/// <summary>
	/// Point operation generator that is based on xy points on a connection
	/// </summary>
	[Serializable]
	[JsonDerivedType(typeof(XYPointOperationGenerator), "RenraNex.Connections.DetailGenerators.XYPointOperationGenerator")]
	public class XYPointOperationGenerator : PointOperationGeneratorBase<XYPoint>
	{
		/// <inheritdoc />
		public XYPointOperationGenerator(string operationName, XYPoint point, ICondition<MemberConnectionPair> condition) 
			: base(operationName, point, condition)
		{
		}

		/// <inheritdoc />
		protected override Point3d GetPointAt(XYPoint location, Members.Member member, Connection connection, double tolerance)
		{
			// The member, connection and tolerance pass through untouched, and the helper picks
			// the x and y members from the connection itself.
			return XYPointHelper.GetPointAt(location, member, connection, tolerance);
		}
	}

	/// <summary>
	/// Series operation generator that is based on xy points on a connection
	/// </summary>
	[Serializable]
	[JsonDerivedType(typeof(XYSeriesOperationGenerator), "RenraNex.Connections.DetailGenerators.XYSeriesOperationGenerator")]
	public class XYSeriesOperationGenerator : SeriesOperationGeneratorBase<XYPoint>
	{
		/// <inheritdoc />
		public XYSeriesOperationGenerator(string operationName, XYPoint start, XYPoint end, double startOffset, double endOffset, double overlap, ICondition<MemberConnectionPair> condition) 
			: base(operationName, start, end, startOffset, endOffset, overlap, condition)
		{
		}

		/// <inheritdoc />
		protected override Point3d GetPointAt(XYPoint location, Members.Member member, Connection connection, double tolerance)
		{
			// This is the same delegation as in the point generator, so a series resolves any
			// given location to the point a point operation would use.
			return XYPointHelper.GetPointAt(location, member, connection, tolerance);
		}
	}
}

/*
 * Strategy that leaves every bay without a diagonal by returning null, and ignores scaling because
 * it holds no dimensions.
 */
using System;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Regions.FillStrategies.Truss.TrussBayStrategies
{
	[Serializable]
	[JsonDerivedType(derivedType: typeof(None), typeDiscriminator: "RenraNex.Regions.FillStrategies.Truss.TrussBayStrategies.None")]
	public class None : ITrussBayStrategy, IScalable
	{
		public Line2d GetDiagonal(TrussBay bay)
		{
			return null;
		}

		public void Scale(double factor)
		{
		}
	}
}

using Grasshopper.Kernel;
using STUDIO.GH.Params.Base;
using System;
using System.Drawing;

namespace STUDIO.GH.Params
{
	public class GridItem_Param : GH_Param<GH_GridItem>
	{
		/// <summary>
		/// Shown as "GridItem" with nickname "GI" under RenraNex &gt; 00_Params, holding one item
		/// per input.
		/// </summary>
		public GridItem_Param() : base("GridItem", "GI", "Represents a STUD-IO Grid Item", "RenraNex", "00_Params", GH_ParamAccess.item) { }
		public override GH_Exposure Exposure => GH_Exposure.quarternary;
		/// <summary>
		/// This fixed id identifies the parameter in saved definitions, so changing it breaks files
		/// that already use it.
		/// </summary>
		public override Guid ComponentGuid => new Guid("aac13117-2404-416d-b4f6-79e8f7d58e45");
		protected override Bitmap Icon => null;
	}

}

/*
 * Builds a PreferConnectionTypes change from a prioritized list of connection types and an
 * optional connection condition. GetChange reads the list at InOffset and the condition at
 * InOffset + 1, in the same order they are registered.
 */
using Grasshopper.Kernel;
using RenraNex.Commands;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Utilities;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Resources;
using GH = RenraNex.GH.Core.Params;

namespace RenraNexGH.Structures.Changes
{
    public class PreferConnectionTypes_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override System.Guid ComponentGuid => new System.Guid("80FD8788-3A30-4E83-AC20-0C91D3D4B537");

        public PreferConnectionTypes_Component() : base("Prefer Connection Types",
            "PrefCT",
            "Try to use the prioritized connection types for the connections that meet the condition",
            "RenraNex",
            "05_Structures"
            )
        {
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH.ConnectionType_Param(), "Connection Types", "CT", "Preferred connection types for members, in prioritized order (lower index types will be preferred over higher index).", GH_ParamAccess.list);
            pManager.AddParameter(new GH.Condition_Param<RenraNex.Connections.Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
            // Only the condition is optional; the connection type list at InOffset must be
            // supplied.
            pManager[InOffset +1].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            List<GH.GH_ConnectionType> connTypesGH = new List<GH.GH_ConnectionType>();
            GH.GH_Condition<RenraNex.Connections.Connection> connectionCondition = new GH.GH_Condition<RenraNex.Connections.Connection>();
            // Without any connection types, no change is built and null is returned instead.
            if (!DA.GetDataList(InOffset, connTypesGH)) return null;
            // The result of this read is ignored, so when no condition arrives the freshly created
            // wrapper is used as is.
            DA.GetData(InOffset +1, ref connectionCondition);
            // Select and ToList keep the input order, so the type at index 0 stays first in the
            // priority list handed to the change.
            return new PreferConnectionTypes(connTypesGH.Select(ct=>ct.Value).ToList(), connectionCondition.Value);
        }
    }
}

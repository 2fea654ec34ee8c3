/*
 * Builds a RemoveConnections change from one optional connection condition read at InOffset. The
 * condition's value is passed through unchanged, and GetChange always returns a new change, never
 * null.
 */
using Grasshopper.Kernel;
using RenraNex.Commands;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using GH=RenraNex.GH.Core.Params;
using System.Drawing;
using RenraNex.GH.Core.Resources;
using System.Linq;
using GeometryBase = Rhino.Geometry.GeometryBase;

namespace RenraNexGH.Structures.Changes
{
    public class RemoveConnections_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override System.Guid ComponentGuid => new System.Guid("C75F1EB0-769C-4871-810B-860D94A349FB");

        public RemoveConnections_Component() : base("Remove Connections",
            "RemCon",
            "Remove connections from a structure",
            "RenraNex",
            "05_Structures"
            )
        {
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH.Condition_Param<RenraNex.Connections.Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
            // The input is optional, so the component still produces a change when no condition is
            // connected.
            pManager[InOffset].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            GH.GH_Condition<RenraNex.Connections.Connection> connectionCondition = new GH.GH_Condition<RenraNex.Connections.Connection>();

            // The read result is ignored; if nothing arrives, the wrapper created above is kept.
            DA.GetData(InOffset, ref connectionCondition);
            // If the wrapper itself is null, the null-conditional passes null as the condition
            // instead of throwing.
            return new RemoveConnections(connectionCondition?.Value);
        }
    }
}

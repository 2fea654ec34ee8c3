/*
 * Builds an InvertConnectionPriorities change from an optional connection condition at InOffset.
 * GetChange always returns a change and never returns null, because it has no required input.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Params;
using RenraNex.Connections;
using STUDIO.Core.Conditions;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures.Changes;

namespace RenraNexGH.Structures.Changes
{
    public class InvertConnectionPriorities_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override Guid ComponentGuid => new Guid("174EFF05-79A1-4C62-B8C5-B8F6F942B35F");
        public InvertConnectionPriorities_Component() : base("Invert Connections", "InvCon", "Set connections in a structure to invert member priority", "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
            // With the only input optional, the component can produce a change even when nothing
            // is wired.
            pManager[InOffset].Optional = true;
        }

        protected override RenraNex.Commands.IChange<RenraNex.Structures.Structure> GetChange(IGH_DataAccess DA)
        {
            var condition = new GH_Condition<Connection>();
            // Not checked. If no condition is supplied, the pre-built holder's Value is passed to
            // InvertConnectionPriorities unchanged.
            DA.GetData(InOffset, ref condition);
            return new InvertConnectionPriorities(condition.Value);
        }
    }
}

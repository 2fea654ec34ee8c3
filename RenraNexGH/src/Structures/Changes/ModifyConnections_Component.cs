/*
 * Builds a ModifyConnections change that can set the name, connection type, inverted priority,
 * distance tolerance and angular tolerance on connections that match a condition. All six inputs
 * are optional. Each property the user leaves unset stays null, which the existing comments call
 * "keep". GetChange reads all six inputs in registration order and always returns a change.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures.Changes;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Changes
{
    public class ModifyConnections_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override Guid ComponentGuid => new Guid("2EE52350-D747-4E32-96F9-47699BC57F36");
        public ModifyConnections_Component() : base("Modify Connections", "ModCon", "Modify properties of connections in a structure", "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name for member", GH_ParamAccess.item);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection type for this connection.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Invert Connection", "I", "Invert priorities of connection", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance used for distance calculations", GH_ParamAccess.item);
            pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance used for angular calculations", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);


            pManager[InOffset].Optional = true;
            pManager[InOffset + 1].Optional = true; // default keep
            pManager[InOffset + 2].Optional = true; // default keep
            pManager[InOffset + 3].Optional = true; // default keep
            pManager[InOffset + 4].Optional = true; // default keep
            pManager[InOffset + 5].Optional = true; // default true condition
        }

        protected override IChange<RenraNex.Structures.Structure> GetChange(IGH_DataAccess DA)
        {
            // Each local is nullable and starts as null, so a property the user does not supply is
            // still null when it reaches ModifyConnections. This lets "not set" be told apart from
            // a real value such as false or 0.
            string name = null;
            GH_ConnectionType connectionType = null;
            bool? invertPriority = null;
            double? distanceTolerance = null;
            double? angularTolerance = null;
            GH_Condition<Connection> connectionCondition = new GH_Condition<Connection>();

            // None of the reads are checked, because a missing input should simply leave its
            // property null. For example, wiring only I = true gives InvertPriority = true while
            // Name, ConnectionType and both tolerances stay null.
            DA.GetData(InOffset + 0, ref name);
            // connectionType starts as null, unlike the holders in the other components. That is
            // why the initializer below reads it with ?.Value.
            DA.GetData(InOffset + 1, ref connectionType);
            DA.GetData(InOffset + 2, ref invertPriority);
            DA.GetData(InOffset + 3, ref distanceTolerance);
            DA.GetData(InOffset + 4, ref angularTolerance);
            DA.GetData(InOffset + 5, ref connectionCondition);

            return new ModifyConnections()
            {
                Name = name,
                ConnectionType = connectionType?.Value,
                InvertPriority = invertPriority,
                DistanceTolerance = distanceTolerance,
                AngularTolerance = angularTolerance,
                Condition = connectionCondition?.Value ?? new TrueCondition<Connection>()
            };
        }
    }
}

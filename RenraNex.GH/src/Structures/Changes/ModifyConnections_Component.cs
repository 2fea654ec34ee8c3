/*
 * Builds a change that edits properties of connections inside a structure. Every input is optional
 * and removable, and each unset input is read as null. ModifyConnection therefore receives null
 * for any property the user did not supply. The modification is gated by an optional connection
 * condition through When, then wrapped in ConnectionsProxy to produce the IChange<Structure> the
 * base component expects.
 */
using Grasshopper.Kernel;

using RenraNex.Changes.Connections;
using RenraNex.Changes.Structures;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Connections;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Params;

using RenraNex.GH.Core.Resources;
using RenraNex.Structures;

using System;
using System.Drawing;

namespace RenraNex.GH.Structures.Changes
{
    public class ModifyConnections_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        public override Guid ComponentGuid => new Guid("f590868e-f65a-45a0-a052-8e6b43667685");

        public ModifyConnections_Component()
         : base("Modify Connections", "ModCon",
             "Modify properties of connections in a structure",
             "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.AddText("Name", "N", "Name for member").Optional().Removable();
            registry.AddConnectionType("Connection Type", "CT", "Connection type for this connection.").Optional().Removable();
            // Registered as a boolean, but GetChange reads it as bool? so an unset input is
            // distinguishable from an explicit false.
            registry.AddBoolean("Invert Connection", "I", "Invert priorities of connection").Optional().Removable();

            registry.AddNumber("Distance Tolerance", "DT", "Tolerance used for distance calculations").Optional().Removable();
            registry.AddNumber("Angular Tolerance", "AT", "Tolerance used for angular calculations").Optional().Removable();
            // The condition is typed on Connection, matching the per-connection ModifyConnection
            // it gates.
            registry.AddCondition<Connection>("Connection Condition", "C", "Connection Condition").Optional().Removable();
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            var name = access.Text("Name").OrNull();
            var connection_type = access.ConnectionType("Connection Type").OrNull();
            // OrNullable gives null for a missing value-type input, for example an empty DT
            // becomes a null DistanceTolerance rather than zero.
            bool? invert = access.Boolean("Invert Connection").OrNullable();
            double? distance_tolerance = access.Number("Distance Tolerance").OrNullable();
            double? angular_tolerance = access.Number("Angular Tolerance").OrNullable();
            // A missing condition arrives as null and is handed directly to When below.
            var condition = access.Condition<Connection>("Connection Condition").OrNull();

            // Each property is copied as read, null included; nothing here merges with existing
            // connection values.
            var modification = new ModifyConnection
            {
                Name = name,
                ConnectionType = connection_type,
                InvertPriority = invert,
                DistanceTolerance = distance_tolerance,
                AngularTolerance = angular_tolerance
            };

            // When attaches the condition to the single-connection modification. ConnectionsProxy
            // lifts it to a change on the whole structure.
            return new ConnectionsProxy(modification.When(condition));
        }
    }
}

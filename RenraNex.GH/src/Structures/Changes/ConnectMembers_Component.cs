/*
 * Builds a structure change that generates connections of one connection type between members and
 * adds them to the structure. A member condition can narrow which members are considered. The
 * names registered in RegisterChangeInputParams are the keys GetChange reads back, so renaming an
 * input requires the same rename in both places. Tolerances left unset fall back to the active
 * project's values.
 */
using Grasshopper.Kernel;

using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.Projects;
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
    public class ConnectMembers_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;


        public override GH_Exposure Exposure => GH_Exposure.hidden;


        public override Guid ComponentGuid => new Guid("433dbe1e-9bfb-48a0-a82e-a1fb4ae0428b");


        public ConnectMembers_Component()
          : base("Connect Members", "Connect",
              "Generate and add valid connections of a certain connection type between members in a structure",
              "RenraNex", "05_Structures")
        {
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            // Connection type is the only input not marked Optional; the condition and both
            // tolerances may be left empty.
            registry.AddConnectionType("Connection Type", "CT", "Connection type to generate and add to structure");
            registry.AddCondition<global::RenraNex.Members.Member>("Member Condition", "MC", "Condition to filter which members to consider for connections").Optional();
            registry.AddNumber("Distance Tolerance", "DT", "Tolerance for distance constraints").Optional();
            registry.AddNumber("Angular Tolerance", "AT", "Tolerance for angular constraints").Optional();
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            var connection_type = access.ConnectionType("Connection Type").Get();
            // With no condition supplied, OrNull gives null, and that null is passed unchanged
            // into ConnectMembers.
            var condition = access.Condition<global::RenraNex.Members.Member>("Member Condition").OrNull();
            // Missing tolerances are read from RenraNexProject.ActiveProject on every solve rather
            // than stored. A blank DT input therefore follows the current project's
            // DistanceTolerance, and AT follows its AngularTolerance.
            double distance_tolerance = access.Number("Distance Tolerance").Or(RenraNexProject.ActiveProject.DistanceTolerance);
            double angular_tolerance = access.Number("Angular Tolerance").Or(RenraNexProject.ActiveProject.AngularTolerance);
            // Reporting errors here, for example when the required connection type is missing,
            // makes the method return null instead of building a ConnectMembers with incomplete
            // arguments.
            if (access.HasErrors) return null;

            // The constructor takes the connection type first, then the two tolerances, with the
            // optional condition last.
            return new ConnectMembers(connection_type, distance_tolerance, angular_tolerance, condition);
        }
    }
}

/*
 * Builds connections between one member and a list of candidate members inside a Grasshopper
 * component. Inputs are read in registration order and unwrapped from their goo wrappers. They are
 * handed to a ConnectionGenerator configured with the allowed connection and member types plus the
 * two tolerances. The connections it returns are wrapped and written to the single list output.
 * Any failed required read or an empty candidate list ends the solve with no output.
 */
namespace RenraNexGH.Connections
{
    using Grasshopper.Kernel;
    using RenraNex.Connections;
    using RenraNex.Connections.ConnectionGenerators;
    using RenraNex.GH.Core.Params;
    using RenraNex.GH.Core.Resources;
    using STUDIO.GH.Components;
    using STUDIO.RhinoCommon.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    /// <summary>
    /// Defines the <see cref="CreateConnectionsForMember_Component" />.
    /// </summary>
    public class CreateConnectionsForMember_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateConnectionsForMember_Component"/> class.
        /// </summary>
        public CreateConnectionsForMember_Component() : base(
            "Create Connections For Member",
            "ConnectionsForMember",
            "Create connections between one member and a list of potential members to connect to",
            "RenraNex",
            "02_Connections")
        { }

        /// <summary>
        /// Gets the Exposure.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// The RegisterInputParams.
        /// </summary>
        /// <param name="pManager">The pManager<see cref="GH_InputParamManager"/>.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input indices 0 to 5 follow the order of these calls, and SolveInstance reads them
            // by the same numbers, so reordering here means changing both places.
            pManager.AddParameter(new Member_Param(), "Member", "M", "Member to generate connections for.", GH_ParamAccess.item);
            pManager.AddParameter(new Member_Param(), "Other Members", "OM", "Members to consider for connections.", GH_ParamAccess.list);
            pManager.AddParameter(new MemberType_Param(), "Member Types", "MT", "Allowable member types for these connections.", GH_ParamAccess.list);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Allowable connection types for these connections.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance used for distance calculations", GH_ParamAccess.item, 0.001);
            // Index 4 is the distance tolerance just added, so this line must stay directly after
            // that Add call; marking it optional lets the component solve without it.
            pManager[4].Optional = true;
            pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance used for angular calculations", GH_ParamAccess.item, 0.01);
            pManager[5].Optional = true;
        }

        /// <summary>
        /// The RegisterOutputParams.
        /// </summary>
        /// <param name="pManager">The pManager<see cref="GH_OutputParamManager"/>.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // All connections found for the member leave through this one list output in a single
            // solve.
            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Connections", GH_ParamAccess.list);
        }

        /// <summary>
        /// The SolveInstance.
        /// </summary>
        /// <param name="DA">The DA<see cref="IGH_DataAccess"/>.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var member = default(GH_Member);
            var otherMembers = new List<GH_Member>();
            var memberTypes = new List<GH_MemberType>();
            var connectionTypes = new List<GH_ConnectionType>();
            // These locals equal the registered defaults, so the tolerances stay at 0.001 and 0.01
            // if the optional reads below leave them unchanged.
            var distTol = 0.001;
            var angTol = 0.01;

            // The four required inputs are read before the tolerances; any failed read returns
            // before generation, leaving the output empty for this solve.
            if (!DA.GetData(0, ref member))
            {
                return;
            }

            if (!DA.GetDataList(1, otherMembers))
            {
                return;
            }

            if (!DA.GetDataList(2, memberTypes))
            {
                return;
            }

            if (!DA.GetDataList(3, connectionTypes))
            {
                return;
            }

            // Return values are ignored because both inputs are optional; on a failed read the
            // locals keep their defaults.
            DA.GetData(4, ref distTol);
            DA.GetData(5, ref angTol);

            // A candidate list that reads successfully but holds no members leaves nothing to
            // connect to, so the solve ends without output.
            if (otherMembers.Count < 1)
            {
                return;
            }

            // The generator receives the results of Duplicate for the main member and for each
            // candidate, not the values held in the input wrappers.
            var m = member.Value.Duplicate();
            // These Select projections are deferred, so Duplicate and the unwrapping run only when
            // the generator enumerates them, and again on each further enumeration.
            var members = otherMembers.Select(m => m.Value.Duplicate());
            var types = memberTypes.Select(g => g.Value);
            var ctypes = connectionTypes.Select(g => g.Value);
            var gen = new ConnectionGenerator(connectionTypes: ctypes, memberTypes: types)
            {
                DistanceTolerance = distTol,
                AngularTolerance = angTol,
            };
            // Named arguments pick the call that takes one member plus candidates, unlike the
            // members-only call in the list-wide component.
            var conns = gen.GenerateConnections(member: m, otherMembers: members);

            // Each connection is wrapped in GH_Connection so it can travel through the
            // Connection_Param output.
            DA.SetDataList(0, conns.Select(c => new GH_Connection(c)));
        }

        /// <summary>
        /// Gets the Icon.
        /// </summary>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the ComponentGuid.
        /// </summary>
        public override Guid ComponentGuid => new("9DFA4070-EF7F-4416-9912-233FFD0AA40D");
    }
}

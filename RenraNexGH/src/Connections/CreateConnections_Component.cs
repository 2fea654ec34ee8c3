/*
 * Generates connections among all members of one list inside a Grasshopper component. The three
 * required lists and the two optional tolerances are read in registration order. The member,
 * member-type and connection-type wrappers are unwrapped. A ConnectionGenerator built from the
 * type lists and tolerances then produces connections from the members alone, and the results are
 * wrapped into the single list output. A failed required read or an empty member list stops the
 * solve with nothing written.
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
    /// Defines the <see cref="CreateConnections_Component" />.
    /// </summary>
    public class CreateConnections_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateConnections_Component"/> class.
        /// </summary>
        public CreateConnections_Component() : base(
            "Create Connections",
            "Connections",
            "Create Connections between a list of Members",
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
            // Indices 0 to 4 come from the order of these calls and are reused by number in
            // SolveInstance.
            pManager.AddParameter(new Member_Param(), "Members", "M", "Member to generate connections for.", GH_ParamAccess.list);
            pManager.AddParameter(new MemberType_Param(), "Member Types", "MT", "Allowable member types for these connections.", GH_ParamAccess.list);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Allowable connection types for these connections.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance used for distance calculations", GH_ParamAccess.item, 0.001);
            // Index 3 must point to the distance tolerance, so this line has to stay right after
            // its Add call; the same holds for index 4 below.
            pManager[3].Optional = true;
            pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance used for angular calculations", GH_ParamAccess.item, 0.01);
            pManager[4].Optional = true;
        }

        /// <summary>
        /// The RegisterOutputParams.
        /// </summary>
        /// <param name="pManager">The pManager<see cref="GH_OutputParamManager"/>.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Connections", GH_ParamAccess.list);
        }

        /// <summary>
        /// The SolveInstance.
        /// </summary>
        /// <param name="DA">The DA<see cref="IGH_DataAccess"/>.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var members = new List<GH_Member>();
            var memberTypes = new List<GH_MemberType>();
            var connectionTypes = new List<GH_ConnectionType>();
            var distTol = 0.001;
            // Same values as the registered defaults, 0.001 and 0.01, kept whenever the optional
            // reads leave them untouched.
            var angTol = 0.01;

            // Each required list must read successfully, in this order, before the tolerances are
            // read or any generation happens.
            if (!DA.GetDataList(0, members))
            {
                return;
            }

            if (!DA.GetDataList(1, memberTypes))
            {
                return;
            }

            if (!DA.GetDataList(2, connectionTypes))
            {
                return;
            }

            // Unchecked reads: an absent optional tolerance simply keeps the default set above.
            DA.GetData(3, ref distTol);
            DA.GetData(4, ref angTol);

            // With no members there is nothing to pair, so no output is set.
            if (members.Count < 1)
            {
                return;
            }

            // Deferred projection: Duplicate runs for each member whenever the generator
            // enumerates ms, and the generator works on those results rather than the wrapped
            // values.
            var ms = members.Select(m => m.Value.Duplicate());
            var types = memberTypes.Select(g => g.Value);
            var ctypes = connectionTypes.Select(g => g.Value);
            // Positional arguments here follow the connection-types-then-member-types order that
            // the single-member component passes by name.
            var gen = new ConnectionGenerator(ctypes, types)
            {
                DistanceTolerance = distTol,
                AngularTolerance = angTol,
            };
            // Only the member sequence is passed, so connections are sought among the members
            // themselves rather than around one chosen member.
            var conns = gen.GenerateConnections(ms);
            DA.SetDataList(0, conns.Select(c => new GH_Connection(c)));
        }

        /// <summary>
        /// Gets the Icon.
        /// </summary>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the ComponentGuid.
        /// </summary>
        public override Guid ComponentGuid => new("2FA9CE6A-490E-48FF-917A-F7662A3B5216");
    }
}

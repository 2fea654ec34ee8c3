/*
 * Splits a connection back into its geometry, member IDs and type for use elsewhere in a
 * Grasshopper definition. The connection is unwrapped with checks for a failed read, a null
 * wrapper and a null value. The geometry output then gets either a point or a line depending on
 * the connection's kind. The ID list and the wrapped connection type fill the other two outputs.
 */
namespace RenraNexGH.Connections
{
    using Grasshopper.Kernel;
    using Rhino.Geometry;
    using RenraNex.GH.Core.Params;
    using RenraNex.GH.Core.Resources;
    using STUDIO.GH.Components;
    using STUDIO.RhinoCommon.Extensions;
    using System;
    using System.Drawing;

    /// <summary>
    /// Defines the <see cref="DeconstructConnection_Component" />.
    /// </summary>
    public class DeconstructConnection_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeconstructConnection_Component"/> class.
        /// </summary>
        public DeconstructConnection_Component() : base(
            "Deconstruct Connection",
            "DeConn",
            "Deconstruct a connection",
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
            pManager.AddParameter(new Connection_Param(), "Connection", "C", "Connection to deconstruct", GH_ParamAccess.item);
        }

        /// <summary>
        /// The RegisterOutputParams.
        /// </summary>
        /// <param name="pManager">The pManager<see cref="GH_OutputParamManager"/>.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // A generic geometry output lets the same slot carry a point for point connections or
            // a line for the others.
            pManager.AddGeometryParameter("Connection Point", "P", "Point of connection between members", GH_ParamAccess.item);
            pManager.AddParameter(new Guid_Param(), "Member IDs", "M", "IDs of members involved in the connection", GH_ParamAccess.list);
            pManager.AddParameter(new ConnectionType_Param(), "Type", "T", "The connection type of this connection", GH_ParamAccess.item);
        }

        /// <summary>
        /// The SolveInstance.
        /// </summary>
        /// <param name="DA">The DA<see cref="IGH_DataAccess"/>.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var gC = new GH_Connection();

            // The read can succeed yet leave the wrapper or its value null, hence the two further
            // checks before anything is used.
            if (!DA.GetData(0, ref gC))
            {
                return;
            }

            if (gC == null)
            {
                return;
            }

            var connection = gC.Value;

            if (connection == null)
            {
                return;
            }

            // Point connections output IntersectionPoint; all others output IntersectionSpring as
            // a line, each converted to a Rhino type by the extension methods.
            if (connection.IsPointConnection)
            {
                DA.SetData(0, connection.IntersectionPoint.ToRhinoPoint3d());
            }
            else
            {
                DA.SetData(0, connection.IntersectionSpring.ToRhinoLine());
            }

            // The IDs go out as a list holding whatever MemberIds contains, and the type is
            // rewrapped so it fits the ConnectionType_Param output.
            DA.SetDataList(1, connection.MemberIds);
            DA.SetData(2, new GH_ConnectionType(connection.ConnectionType));
        }

        /// <summary>
        /// Gets the Icon.
        /// </summary>
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the ComponentGuid.
        /// </summary>
        public override Guid ComponentGuid => new("D86BBCEB-B7D5-4C66-8CC7-5DA8941FD836");
    }
}

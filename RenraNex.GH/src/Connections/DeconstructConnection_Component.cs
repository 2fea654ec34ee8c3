/*
 * Grasshopper component that splits a connection into its geometry, member IDs and connection
 * type. SolveInstance unwraps the GH_Connection and stops with no outputs if either the wrapper or
 * its value is null. It then chooses point or line geometry depending on whether the connection is
 * point-based.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Connections;

public class DeconstructConnection_Component : STUDIOLicensedComponent
{
    public DeconstructConnection_Component() : base("Deconstruct Connection", "DeConn", "Deconstruct a connection",
        "RenraNex", "02_Connections")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddParameter(new Connection_Param(), "Connection", "C", "Connection to deconstruct",
            GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        // A general geometry parameter is used because this output carries either a point or a
        // line, depending on the connection.
        pManager.AddGeometryParameter("Connection Point", "P", "Point of connection between members",
            GH_ParamAccess.item);
        pManager.AddParameter(new Guid_Param(), "Member IDs", "M", "IDs of members involved in the connection",
            GH_ParamAccess.list);
        pManager.AddParameter(new ConnectionType_Param(), "Type", "T", "The connection type of this connection",
            GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        var connectionParam = new GH_Connection();
        if (!DA.GetData(0, ref connectionParam)) return;
        if (connectionParam is null) return;
        
        var connection = connectionParam.Value;
        if (connection == null) return;
        
        // Point connections output IntersectionPoint converted to a Rhino point; every other
        // connection outputs IntersectionSpring converted to a Rhino line.
        if (connection.IsPointConnection)
            DA.SetData(0, connection.IntersectionPoint.ToRhinoPoint3d());
        else
            DA.SetData(0, connection.IntersectionSpring.ToRhinoLine());
        // Member IDs and connection type are set in both geometry cases.
        DA.SetDataList(1, connection.MemberIds);
        DA.SetData(2, new GH_ConnectionType(connection.ConnectionType));
    }

    protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new("D86BBCEB-B7D5-4C66-8CC7-5DA8941FD836");
}

/*
 * Hidden Grasshopper component that adds connections of one connection type to a structure.
 * SolveInstance reads the structure, the connection type and two tolerances, then duplicates the
 * structure. It applies a ConnectMembers change built from the type and tolerances to the
 * duplicate, regenerates the duplicate and outputs it.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Changes;
using RenraNex.Changes.Structures;
using RenraNex.Structures;
using Grasshopper.Kernel.Types;
namespace RenraNex.GH.Obsolete;

public class AddConnectionsOfType_Component_OBSOLETE : STUDIOLicensedComponent
{
    public AddConnectionsOfType_Component_OBSOLETE() : base("Add Connections Of Type", "AddCT", "Generate and add valid connections of a certain connection type to a structure", "RenraNex", "05_Structures") { }
    /// <summary>
    /// Hidden exposure keeps the component off the toolbar, while definitions that already use it
    /// still load.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection type to generate and add to structure", GH_ParamAccess.item);
        pManager.AddNumberParameter("Distance Tolerance", "DT", "Tolerance for distance constraints", GH_ParamAccess.item, 0.01);
        pManager.AddNumberParameter("Angular Tolerance", "AT", "Tolerance for angular constraints", GH_ParamAccess.item, 0.01);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        GH_Structure structureRef = new GH_Structure();
        GH_ConnectionType connectionTypeRef = new GH_ConnectionType();
        double distanceTolerance = 0.01;
        double angularTolerance = 0.01;
        // A missing structure or connection type ends the solve with nothing written to the
        // output.
        if (!DA.GetData(0, ref structureRef)) return;
        if (!DA.GetData(1, ref connectionTypeRef)) return;
        // The tolerance reads are not checked, so if one fails the 0.01 default set above stays in
        // use.
        DA.GetData(2, ref distanceTolerance);
        DA.GetData(3, ref angularTolerance);
        Structure structure = structureRef.Value.Duplicate();
        ConnectMembers addConnections = new ConnectMembers(connectionTypeRef.Value, distanceTolerance, angularTolerance);
        addConnections.Apply(structure);
        // Regenerate runs after Apply, so the regenerated structure reflects the connections just
        // added.
        structure.Regenerate();
        DA.SetData(0, new GH_Structure(structure));
    }
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    /// <summary>
    /// Saved definitions find the component by this GUID, so it has to stay fixed.
    /// </summary>
    public override Guid ComponentGuid => new Guid("59DD3C2D-7F13-4661-8F4E-BA0A6E75A220");
}

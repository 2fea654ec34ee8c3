/*
 * Turns a connection drawing generator into an assembly drawing generator by wrapping it in
 * ConnectionsProxy, so the connections of each assembly are drawn with the given generator. The
 * inherited style and condition inputs follow the one input registered here.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings;
using STUDIO.GH.Params;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.GH.Core.Resources;
using ConnectionsProxy = RenraNex.Drawings.Assemblies.ConnectionsProxy;

namespace RenraNex.GH.Drawing.Assemblies
{
  public class ConnectionsProxy_Component : AssemblyDrawingGeneratorComponentBase
  {
    /// <summary>
    /// One required input, so the inherited decorator inputs start at index 1.
    /// </summary>
    protected override int BaseInputCount => 1;
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new System.Guid("6BD7152F-223C-48AC-90BE-AFF86FEADE98");

    public ConnectionsProxy_Component() : base("[Assembly] Connections Proxy", "ConProx",
      "Draws the connections of an assembly", "RenraNex.Drawings", "Assemblies")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new DrawingGenerator_Param<Connection>(), $"Connection Drawing Generator", $"G",
        $"Connection drawing generator", GH_ParamAccess.item);
    }

    protected override IDrawingGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
    {
      GH_DrawingGenerator<Connection> conGenerator = new GH_DrawingGenerator<Connection>();
      // With no generator connected, null is returned instead of a proxy.
      if (!DA.GetData(0, ref conGenerator)) return null;

      return new ConnectionsProxy(conGenerator.Value);
    }
  }
}

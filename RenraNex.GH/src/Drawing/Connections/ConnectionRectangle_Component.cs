/*
 * Builds a ConnectionRectangle generator that outlines connections, with one optional inflation
 * value defaulting to 0. The inherited style and condition decorator inputs come after that input.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Drawings;
using STUDIO.GH.Params;
using RenraNex.Connections;
using RenraNex.GH.Core.Resources;
using RenraNex.Drawings.Connections;
using ConnectionRectangle = RenraNex.Drawings.Connections.ConnectionRectangle;

namespace RenraNex.GH.Drawing.Connections
{
  public class ConnectionRectangle_Component : ConnectionDrawingGeneratorComponentBase
  {
    /// <summary>
    /// A single inflation input, so the decorator inputs begin at index 1.
    /// </summary>
    protected override int BaseInputCount => 1;
    public override GH_Exposure Exposure => GH_Exposure.primary;
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new System.Guid("C389F88B-40ED-44AC-AE2A-23D3190FBE8D");

    public ConnectionRectangle_Component() : base("[Connection] Outline", "ConOut",
      "Draw an outline around connections", "RenraNex.Drawings", "Connections")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddNumberParameter("Inflation", "I", "Rectangle Inflation", GH_ParamAccess.item, 0);
      pManager[0].Optional = true;
    }

    protected override IDrawingGenerator<Connection> CreateBase(IGH_DataAccess DA)
    {
      var inflation = 0.0;

      // The result is not checked; with nothing connected inflation stays 0.0, the same as the
      // registered default.
      DA.GetData(0, ref inflation);

      return new ConnectionRectangle(inflation);
    }
  }
}

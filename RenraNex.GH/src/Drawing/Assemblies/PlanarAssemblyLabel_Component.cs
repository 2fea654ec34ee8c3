/*
 * Builds a PlanarAssemblyLabel generator from a text style, a planar-assembly point generator and
 * a color rule number, all optional. The number only switches between two color rules, and the
 * style and point generator are passed on whether or not they were connected. The inherited
 * decorator inputs follow these three.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings;
using STUDIO.GH.Drawings;
using STUDIO.GH.Params;
using RenraNex.Assemblies;
using RenraNex.GH.Core.Resources;
using RenraNex.Members.ColorRules;
using PlanarAssemblyLabel = RenraNex.Drawings.Assemblies.PlanarAssemblyLabel;

namespace RenraNex.GH.Drawing.Assemblies
{
  public class PlanarAssemblyLabel_Component : AssemblyDrawingGeneratorComponentBase
  {
    /// <summary>
    /// Three inputs below, so the inherited style and condition inputs sit at indices 3 and 4.
    /// </summary>
    protected override int BaseInputCount => 3;
    public override GH_Exposure Exposure => GH_Exposure.primary;
    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new System.Guid("BA0F7A27-14D5-4A48-8D5A-5B820631004E");

    public PlanarAssemblyLabel_Component() : base("[Planar Assembly] Label", "PALabel",
      "Draws the label of the Planar Assembly", "RenraNex.Drawings", "Assemblies")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new TextStyle_Param(), $"Text Style", $"S", $"Text Style", GH_ParamAccess.item);
      pManager.AddParameter(new PointGenerator_Param<IPlanarAssembly>(), $"Point Generator", $"P", $"Planar Assembly Point generator",
        GH_ParamAccess.item);
      pManager.AddIntegerParameter("Color Rule", "C", "Color By Rule", GH_ParamAccess.item, 0);
      pManager[0].Optional = true;
      pManager[1].Optional = true;
      pManager[2].Optional = true;
    }

    protected override IDrawingGenerator<IAssembly> CreateBase(IGH_DataAccess DA)
    {
      var style = new GH_TextStyle();
      var gen = new GH_PointGenerator<IPlanarAssembly>();
      var colorRule = 0;
      
      // These reads are not checked; an unconnected input leaves the new wrapper or the default 0
      // in place, and its Value is passed on.
      DA.GetData(0, ref style);
      DA.GetData(1, ref gen);
      DA.GetData(2, ref colorRule);
      
      IColorByRule<IAssembly> rule;
      // Only 0 selects BySelf; any other number, for example 2 or -1, gives a black Uniform rule.
      if (colorRule == 0)
      {
        rule = new BySelf();
      }
      else
      {
        rule = new Uniform() {Color = Color.Black};
      }
      
      return new PlanarAssemblyLabel(rule, gen.Value, style.Value);
    }
  }
}

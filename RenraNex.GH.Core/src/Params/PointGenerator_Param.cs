/*
 * Adds two Grasshopper parameters for point generators: a non-generic one holding
 * GH_PointGenerator, and a generic one holding GH_PointGenerator<T>. Both use item access and
 * quarternary exposure under RenraNex / 00_Params.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Runtime.Remoting;

namespace RenraNex.GH.Core.Params
{
  /// <summary>
  /// This class provides all the resources needed to create a 
  /// GH parameter for a RenraNex Point Generator.
  /// </summary>
  public class PointGenerator_Param : GH_Param<GH_PointGenerator>
  {
    public PointGenerator_Param()
      : base("PointGenerator", "PG", "Point Generator", "RenraNex", "00_Params", GH_ParamAccess.item) { }

    public override GH_Exposure Exposure => GH_Exposure.quarternary;

    public override Guid ComponentGuid => new Guid("28352c0f-7816-4cf6-bcc8-2f62e6e65134");
    protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
  }

  public class PointGenerator_Param<T> : GH_Param<GH_PointGenerator<T>>
  {
    /// <summary>
    /// The name and description include typeof(T).Name; for example, T = double gives
    /// "PointGenerator&lt;Double&gt;".
    /// </summary>
    public PointGenerator_Param()
      : base($"PointGenerator<{typeof(T).Name}>", "PG", $"Point Generator for {typeof(T).Name}", "RenraNex", "00_Params", GH_ParamAccess.item) { }

    public override GH_Exposure Exposure => GH_Exposure.quarternary;

    /// <summary>
    /// This GUID is a constant, so every closed form of PointGenerator_Param&lt;T&gt; reports the
    /// same component id.
    /// </summary>
    public override Guid ComponentGuid => new Guid("dd5f42c1-a2ae-4f84-850e-74d097724cce");
    protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
  }
}

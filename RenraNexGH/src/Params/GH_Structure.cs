/*
 * Wraps a Structure as Grasshopper geometric goo. DuplicateGeometry, Transform and casting from an
 * assembly wrapper each make a copy with DuplicateStructure. Duplicate and casting from a region
 * keep the same object. Read restores the structure from JSON stored under the key Json, calls
 * Solve on it, then hands the reader to the base class.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Assemblies;
using RenraNex.Regions;
using RenraNex.Structures;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Params
{
  public class GH_Structure : GH_AssemblyBase<Structure>
  {
    public override bool IsValid => Value != null;

    public override string TypeName => "Structure";
    
    public override string TypeDescription => "RenraNex Structure";

    public GH_Structure() { }

    public GH_Structure(Structure structure) : base(structure)
    {}

    /// <summary>
    /// Shares the same Structure, so a change made through one wrapper shows in the other.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
      return new GH_Structure(this.Value);
    }

    public override IGH_GeometricGoo DuplicateGeometry()
    {
      return new GH_Structure(Value.DuplicateStructure());
    }

    public override bool CastFrom(object source)
    {
      if (source == null)
        return false;

      if (source is GH_Assembly asbly)
      {
        if (asbly.Value is Structure structure)
        {
          Value = structure.DuplicateStructure() as Structure;
          return true;
        }
      }
      else if (source is GH_Region rgn)
      {
        Value = rgn.Value;
        return true;
      }

      return false;
    }

    /// <summary>
    /// The version is read and discarded. Missing JSON, or JSON that deserializes to null, returns
    /// false before base.Read runs and leaves Value unchanged.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      var _ = reader.GetVersion("Version");
      var jsonString = reader.GetString("Json");

      if (jsonString == null)
        return false;
      
      var structure = System.Text.Json.JsonSerializer.Deserialize<Structure>(
        jsonString);

      if (structure == null)
        return false;

      // Solve runs on the deserialized structure before it becomes Value.
      structure.Solve();
      
      this.Value = structure;
      
      return base.Read(reader);
    }

    /// <summary>
    /// The transform is applied to a DuplicateStructure copy, so the wrapped structure is left
    /// unchanged.
    /// </summary>
    public override IGH_GeometricGoo Transform(Transform xform)
    {
      var copy = Value.DuplicateStructure();
      copy.Transform(xform.ToSFTransform());
      return new GH_Structure(copy);
    }

    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      throw new System.NotImplementedException();
    }
  }
}

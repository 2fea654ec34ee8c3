/*
 * Wraps a Region as Grasshopper geometric goo, built on GH_AssemblyBase. Duplicate,
 * DuplicateGeometry, Transform and both cast paths each work on a fresh Region.Duplicate(). As a
 * result, the region held by the source wrapper is not changed by any of these methods.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Actions;
using RenraNex.Agents;
using RenraNex.Assemblies;
using RenraNex.Collections;
using RenraNex.Elements;
using RenraNex.Elements.Builders;
using RenraNex.Exceptions;
using RenraNex.Members;
using RenraNex.Placements;
using RenraNex.Regions;
using RenraNex.Structures;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Params
{
  public class GH_Region : GH_AssemblyBase<Region>
  {
    public override bool IsValid => Value != null;

    public override string TypeName => "Region";
    
    public override string TypeDescription => "RenraNex Region";

    public GH_Region() { }

    public GH_Region(Region region) : base(region)
    {}

    public override IGH_Goo Duplicate()
    {
      return new GH_Region(Value.Duplicate());
    }
    
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      return new GH_Region(Value.Duplicate());
    }

    /// <summary>
    /// Accepts an assembly or structure wrapper only when its value is actually a Region. Any other
    /// value, or any other source type, returns false.
    /// </summary>
    public override bool CastFrom(object source)
    {
      if (source == null)
        return false;

      if (source is GH_Assembly asblyWrap)
      {
        if (asblyWrap.Value is Region inputRegion)
        {
          Value = inputRegion.Duplicate() as Region;
          return true;
        }
      }
      else if (source is GH_Structure strctWrap)
      {
        if (strctWrap.Value is Region inputRegion)
        {
          Value = inputRegion.Duplicate() as Region;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// A GH_Guid target receives the region's Id; other target types are handled by the base class.
    /// </summary>
    public override bool CastTo<Q>(ref Q target)
    {
      if (typeof(Q) == typeof(GH_Guid))
      {
        var id = Value.Id;
        target = (Q) (object) new GH_Guid(id);
        return true;
      }

      return base.CastTo(ref target);
    }

    /// <summary>
    /// The Rhino transform is converted to the library's own transform and applied to a copy, so
    /// the original region keeps its position.
    /// </summary>
    public override IGH_GeometricGoo Transform(Transform xform)
    {
      var copy = Value.Duplicate();
      copy.Transform(xform.ToSFTransform());
      return new GH_Region(copy);
    }

    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      throw new NotImplementedException();
    }
  }
}

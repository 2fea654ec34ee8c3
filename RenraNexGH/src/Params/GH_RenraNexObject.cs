/*
 * Holds any IRenraNexObject as one common Grasshopper type. Duplicate copies only objects that
 * implement IPrototype<IRenraNexObject> and otherwise shares the instance. CastFrom always stores
 * a duplicate of the incoming wrapper's value rather than the value itself.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Assemblies;
using RenraNex.Projects;

namespace RenraNexGH.Params
{
  /// <summary>
  /// General wrapper for any IRenraNexObject, filled from the region, structure, frame, assembly,
  /// member and connection wrappers.
  /// </summary>
  public class GH_RenraNexObject : GH_RenraNexObjectGoo<
    IRenraNexObject>
  {
    public override bool IsValid => Value != null;

    public override string TypeName => "SFObject";
    
    public override string TypeDescription => "RenraNex Object";

    public GH_RenraNexObject() { }

    public GH_RenraNexObject(IRenraNexObject renraNexObject)
    {
      Value = renraNexObject;
    }

    public override IGH_Goo Duplicate()
    {
      return new GH_RenraNexObject(TryDuplicateObject(this.Value));
    }

    /// <summary>
    /// Objects that are not prototypes, including null, come back as the same reference.
    /// </summary>
    private IRenraNexObject TryDuplicateObject(IRenraNexObject renraNexObject)
    {
      IRenraNexObject result = renraNexObject;

      if (renraNexObject is IPrototype<IRenraNexObject> prototype)
      {
        result = prototype.Duplicate();
      }

      return result;
    }

    /// <summary>
    /// Checks run in a fixed order, and the first matching wrapper type wins. Each accepted branch
    /// returns true after storing its duplicate.
    /// </summary>
    public override bool CastFrom(object source)
    {
      if (source == null)
        return false;

      if (source is GH_Region rgn)
      {
        Value = rgn.Value.Duplicate() as IRenraNexObject;
        return true;
      }

      if (source is GH_Structure strctr)
      {
        // Structure and frame values are cast to Assembly and duplicated through it.
        Value = ((Assembly)strctr.Value).Duplicate() as IRenraNexObject;
        return true;
      }

      if (source is GH_Frame frm)
      {
        Value = ((Assembly)frm.Value).Duplicate() as IRenraNexObject;
        return true;
      }

      if (source is GH_Assembly asbly)
      {
        Value = asbly.Value.Duplicate() as IRenraNexObject;
        return true;
      }
      
      if (source is GH_Member mbr)
      {
        Value = mbr.Value.Duplicate() as IRenraNexObject;
        return true;
      }
      
      if (source is GH_Connection cntn)
      {
        Value = cntn.Value.Duplicate() as IRenraNexObject;
        return true;
      }

      return false;
    }
  }
}

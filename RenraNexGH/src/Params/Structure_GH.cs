/*
 * Structure wrapper built on Assembly_GH, exposing the held value cast to Structure, or null when
 * it is some other assembly.
 */
using STUDIO.GH.Params;
using STUDIO.Core.Data;
using STUDIO.Core.Licensing;
using RenraNex.Assemblies;
using RenraNex.Structures;
using RenraNex.Projects;
using RenraNexRhinoCommon;
using Grasshopper.Kernel;

namespace RenraNexGH.Params
{
  public class Structure_GH : Assembly_GH
  {
   
    public new Structure Structure => Value as Structure;

    public Structure_GH() { }

    public Structure_GH(Structure structure) : base(structure) { }

    public override bool IsValid
    {
      get { return Value != null; }
    }

    public override string TypeName
    {
      get { return "Structure GH"; }
    }

    public override string TypeDescription
    {
      get { return "RenraNex Structure"; }
    }

    public override Grasshopper.Kernel.Types.IGH_Goo Duplicate()
    {
      // Unlike Region_GH, nothing is duplicated here: the new wrapper takes the same Structure,
      // and a value that is not a Structure becomes null.
      return new Structure_GH((Value as Structure));
    }

  }
}

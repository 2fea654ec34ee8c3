/*
 * Parameter holding a Domain value; every constructor argument is forwarded unchanged to
 * ParamBase.
 */
using STUDIO.Core.Geometry;

namespace RenraNex.UI.Recipes.Core.Params
  {
  public class DomainParam : ParamBase<Domain>
    {
    public DomainParam(string name, string nick, string desc, Domain @default, bool hidden = false)
            : base(name, nick, desc, @default, hidden)
      {
      }
    }
  }

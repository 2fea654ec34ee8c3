/*
 * Boolean parameter whose name, texts, default and hidden flag all go straight to ParamBase.
 */
namespace RenraNex.UI.Recipes.Core.Params
  {
  public class BoolParam : ParamBase<bool>
    {
    public BoolParam(string name, string nick, string desc, bool @default, bool hidden = false)
            : base(name, nick, desc, @default, hidden)
      {
      }
    }
  }

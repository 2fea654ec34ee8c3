/*
 * String parameter whose constructor passes every argument through to ParamBase.
 */
namespace RenraNex.UI.Recipes.Core.Params
  {
  public class TextParam : ParamBase<string>
    {
    public TextParam(string name, string nick, string desc, string @default, bool hidden = false)
            : base(name, nick, desc, @default, hidden)
      {
      }
    }
  }

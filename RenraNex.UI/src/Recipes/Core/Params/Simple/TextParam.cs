/*
 * String param that uses the base stored-value behaviour unchanged.
 */
namespace RenraNex.UI.Recipes.Core.Params.Simple
{
    public class TextParam : ParamBase<string>
    {
        public TextParam(string name, string nick, string desc, string @default, bool hidden = false)
            : base(name, nick, desc, @default, hidden) { }
    }
}

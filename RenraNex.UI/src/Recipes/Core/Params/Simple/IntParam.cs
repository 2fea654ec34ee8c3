/*
 * Integer param that uses the base stored-value behaviour unchanged.
 */
namespace RenraNex.UI.Recipes.Core.Params.Simple
{
    public class IntParam : ParamBase<int>
    {
        public IntParam(string name, string nick, string desc, int @default, bool hidden = false)
            : base(name, nick, desc, @default, hidden) { }
    }
}

/*
 * Boolean param that uses the base stored-value behaviour unchanged.
 */
namespace RenraNex.UI.Recipes.Core.Params.Simple
{
    public class BoolParam : ParamBase<bool>
    {
        public BoolParam(string name, string nick, string desc, bool @default, bool hidden = false)
            : base(name, nick, desc, @default, hidden) { }
    }
}

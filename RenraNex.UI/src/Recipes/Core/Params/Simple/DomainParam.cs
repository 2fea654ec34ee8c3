/*
 * Param holding a Domain value, stored and reset by the base class unchanged.
 */
using STUDIO.Core.Geometry;

namespace RenraNex.UI.Recipes.Core.Params.Simple
{
    public class DomainParam : ParamBase<Domain>
    {
        public DomainParam(string name, string nick, string desc, Domain @default, bool hidden = false)
            : base(name, nick, desc, @default, hidden) { }
    }
}

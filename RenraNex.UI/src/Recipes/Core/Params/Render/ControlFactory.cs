/*
 * Maps param types to delegates that produce controls of type TCtrl. Render tries the param's
 * exact runtime type first. It then tries its base classes while they still implement IParam, and
 * then its IParam-derived interfaces. A hit is cached under the exact type; with no match it
 * throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using RenraNex.UI.Recipes.Core.Params.Abstractions;

namespace RenraNex.UI.Recipes.Core.Params.Render
{
    public class ControlFactory<TCtrl>
    {
        private readonly Dictionary<Type, RenderDelegate<TCtrl>> _renderers = new Dictionary<Type, RenderDelegate<TCtrl>>();
        private readonly RenderContext<TCtrl> _context;

        public ControlFactory()
        {
            _context = new RenderContext<TCtrl>(this);
        }

        public void Register<TParam>(IParamRenderer<TCtrl, TParam> renderer) where TParam : IParam
        {
            var type = typeof(TParam);
            // The wrapper casts back to TParam; registering the same type again replaces the
            // entry.
            _renderers[type] = (p, ctx) => renderer.Render((TParam)p, ctx);
        }

        public TCtrl Render(IParam param)
        {
            var type = param.GetType();

            if (_renderers.TryGetValue(type, out var del))
                return del(param, _context);

            for (var b = type.BaseType;
                                b != null && typeof(IParam).IsAssignableFrom(b);
                                b = b.BaseType)
            {
                if (_renderers.TryGetValue(b, out del))
                {
                    // A later Register for a base type does not clear entries cached for derived
                    // types.
                    _renderers[type] = del;         // ✅ cache for next time
                    return del(param, _context);
                }
            }

            foreach (var iface in type.GetInterfaces())
            {
                if (typeof(IParam).IsAssignableFrom(iface) &&
                    _renderers.TryGetValue(iface, out del))
                {
                    _renderers[type] = del;         // ✅ cache
                    return del(param, _context);
                }
            }

            throw new NotSupportedException($"No renderer for {type.Name}");
        }
    }
}

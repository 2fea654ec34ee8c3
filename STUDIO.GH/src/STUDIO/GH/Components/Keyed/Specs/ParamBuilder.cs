/*
 * Fluent builders that edit a registered spec and report key and visibility changes to the owning
 * registry, so its lookup stays consistent. The TSelf parameter lets each chained call return the
 * most derived builder, so a call such as Optional() on an OptionParamBuilder can still be
 * followed by its WithDefault.
 */
using Grasshopper.Kernel;

namespace STUDIO.GH.Components.Keyed.Specs
{
    public class ParamBuilder<TParam, TSelf> where TParam : IGH_Param, new() where TSelf : ParamBuilder<TParam, TSelf>
    {
        protected readonly ParamSpec<TParam> _spec;
        protected readonly ParamRegistry _registry;

        internal ParamBuilder(ParamSpec<TParam> spec, ParamRegistry registry)
        {
            _spec = spec;
            _registry = registry;
        }

        protected TSelf Self => (TSelf)this;

        public TSelf WithKey(string key)
        {
            // The registry is updated first, so a duplicate key throws before the spec is renamed.
            _registry.UpdateKey(_spec.Key, key);
            _spec.Key = key;
            return Self;
        }

        public TSelf AsList()
        {
            _spec.Access = GH_ParamAccess.list;
            return Self;
        }

        public TSelf AsTree()
        {
            _spec.Access = GH_ParamAccess.tree;
            return Self;
        }

        /// <summary>
        /// Only marks the input optional; visibility is left unchanged.
        /// </summary>
        public TSelf Optional()
        {
            _spec.IsOptional = true;
            return Self;
        }

        /// <summary>
        /// Hides the param now and lets InsertAt show it later. Using UpdateVisibility avoids
        /// SetVisible's Required check, which would reject a spec that is still Required.
        /// </summary>
        public TSelf Hidden()
        {
            _registry.UpdateVisibility(_spec.Key, false);
            _spec.Visibility = ParamVisibility.OptionalHidden;
            return Self;
        }

        /// <summary>
        /// Shows the param and lets RemoveAt hide it later.
        /// </summary>
        public TSelf Removable()
        {
            _registry.UpdateVisibility(_spec.Key, true);
            _spec.Visibility = ParamVisibility.OptionalVisible;
            return Self;
        }
    }

    public class ParamBuilder<TParam>
        : ParamBuilder<TParam, ParamBuilder<TParam>>
        where TParam : IGH_Param, new()
    {
        internal ParamBuilder(ParamSpec<TParam> spec, ParamRegistry registry)
            : base(spec, registry)
        {
        }
    }
}

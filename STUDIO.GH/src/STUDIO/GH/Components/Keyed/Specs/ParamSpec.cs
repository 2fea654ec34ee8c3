/*
 * Holds a param's identity, access mode, optionality and visibility. For persistent params it also
 * holds an optional default value, which is applied when the Grasshopper param is created.
 * PersistentParamBuilder adds WithDefault on top of the shared builder calls.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace STUDIO.GH.Components.Keyed.Specs
{
    public partial class ParamSpec<TParam> : IParamSpec where TParam : IGH_Param, new()
    {
        /// <summary>
        /// Starts equal to Name. Change it through a builder's WithKey so that the registry lookup
        /// follows.
        /// </summary>
        public string Key
        {
            get;
            internal set;
        }

        public string Name { get; }
        public string NickName { get; }
        public string Description { get; }

        /// <summary>
        /// Defaults to item access.
        /// </summary>
        public GH_ParamAccess Access
        {
            get;
            internal set;
        } = GH_ParamAccess.item;

        public bool IsOptional
        {
            get;
            internal set;
        }

        /// <summary>
        /// Defaults to Required, which the registry never lets SetVisible hide.
        /// </summary>
        public ParamVisibility Visibility
        {
            get;
            internal set;
        } = ParamVisibility.Required;

        public ParamSpec(string name, string nickName, string description)
        {
            Key = name;
            Name = name;
            NickName = nickName;
            Description = description;
        }
    }

    public class PersistentParamBuilder<TParam, TGoo, TValue>
        : ParamBuilder<TParam, PersistentParamBuilder<TParam, TGoo, TValue>>
        where TParam : GH_PersistentParam<TGoo>, new()
        where TGoo : class, IGH_Goo, new()
    {
        private readonly PersistentParamSpec<TParam, TGoo, TValue> _persistentSpec;

        internal PersistentParamBuilder(PersistentParamSpec<TParam, TGoo, TValue> spec, ParamRegistry registry)
            : base(spec, registry)
        {
            _persistentSpec = spec;
        }

        /// <summary>
        /// Stores the value for CreateParam to apply.
        /// </summary>
        public PersistentParamBuilder<TParam, TGoo, TValue> WithDefault(TValue value)
        {
            _persistentSpec.SetDefault(value);
            _spec.IsOptional = true; // Params with defaults are automatically optional
            return this;
        }
    }

    public class PersistentParamSpec<TParam, TGoo, TValue> : ParamSpec<TParam>
        where TParam : GH_PersistentParam<TGoo>, new()
        where TGoo : class, IGH_Goo, new()
    {
        public PersistentParamSpec(string name, string nickName, string description) : base(name, nickName, description)
        {
        }

        /// <summary>
        /// Computed once for each closed generic type: true when TGoo derives from
        /// GH_Goo&lt;TValue&gt;, as with GH_Number and double.
        /// </summary>
        private static readonly bool _isTypedGoo = typeof(GH_Goo<TValue>).IsAssignableFrom(typeof(TGoo));
        private TValue _defaultValue;
        /// <summary>
        /// Kept apart from the value, since a default of 0 or false still counts as a default.
        /// </summary>
        private bool _hasDefault;

        public void SetDefault(TValue value)
        {
            _defaultValue = value;
            _hasDefault = true;
        }

        public override IGH_Param CreateParam()
        {
            // Cast through object because the base returns IGH_Param.
            var param = (TParam)(object)base.CreateParam();

            // Set default if provided
            if (_hasDefault && _defaultValue is not null)
            {
                // Reached only with a non-null default. A null default, possible for reference
                // types such as Curve, is skipped, and the param keeps no persistent data.
                if (_isTypedGoo)
                {
                    // Modern typed goo: TParam<TGoo> - use CastFrom for proper conversion
                    var typedGoo = new TGoo();
                    ((GH_Goo<TValue>)(object)typedGoo).CastFrom(_defaultValue);
                    // The goo filled by CastFrom, not the raw value, becomes the persistent data.
                    param.SetPersistentData(typedGoo);
                }
                else
                {
                    // Legacy raw type param - use raw value
                    param.SetPersistentData(_defaultValue);
                }
            }

            return param;
        }
    }
}

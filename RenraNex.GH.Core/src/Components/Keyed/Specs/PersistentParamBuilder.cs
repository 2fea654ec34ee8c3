using System.Linq.Expressions;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNex.GH.Core.Components.Keyed.Specs;

/// <summary>
/// Builder for GH_PersistentParam specs with default value support.
/// Returned from registry.Add&lt;TParam&gt;() when TParam is a persistent param.
/// </summary>
public class PersistentParamBuilder<TParam, TGoo, TValue> : ParamBuilder<TParam, PersistentParamBuilder<TParam, TGoo, TValue>>
    where TParam : GH_PersistentParam<TGoo>, new()
    where TGoo : class, IGH_Goo, new()
{
    private readonly PersistentParamSpec<TParam, TGoo, TValue> _persistentSpec;

    /// <summary>
    /// The spec is kept with its persistent type because the base field only exposes ParamSpec and
    /// cannot reach SetDefault.
    /// </summary>
    internal PersistentParamBuilder(PersistentParamSpec<TParam, TGoo, TValue> spec, ParamRegistry registry)
        : base(spec, registry)
    {
        _persistentSpec = spec;
    }

    // ═══════════════════════════════════════════════════════════════
    // PERSISTENT-SPECIFIC METHODS
    // ═══════════════════════════════════════════════════════════════

    /// <summary>
    /// Sets the default value and makes the input optional.
    /// </summary>
    /// <paramref name="value">The default value.</paramref>
    /// <returns>The builder for chaining.</returns>
    public PersistentParamBuilder<TParam, TGoo, TValue> WithDefault(TValue value)
    {
        _persistentSpec.SetDefault(value);
        // A default implies optional; visibility is left unchanged.
        _spec.IsOptional = true;
        return this;
    }
}

using Grasshopper.Kernel;

namespace RenraNex.GH.Core.Components.Keyed.Specs;

/// <summary>
/// Fluent builder for configuring a param spec that has been added to a <see cref="ParamRegistry"/>.
/// </summary>
/// <typeparam name="TParam">The param type.</typeparam>
/// <typeparam name="TSelf">The concrete builder type returned for chaining.</typeparam>
public class ParamBuilder<TParam, TSelf>
    where TParam : IGH_Param, new()
    where TSelf : ParamBuilder<TParam, TSelf>
{
    protected readonly ParamSpec<TParam> _spec;
    protected readonly ParamRegistry _registry;

    internal ParamBuilder(ParamSpec<TParam> spec, ParamRegistry registry)
    {
        _spec = spec;
        _registry = registry;
    }

    protected TSelf Self => (TSelf)this;

    /// <summary>
    /// Sets the lookup key of the parameter.
    /// </summary>
    public TSelf WithKey(string key)
    {
        // The registry is updated under the old key before the spec changes, because after the
        // change the old key could no longer be found.
        _registry.UpdateKey(_spec.Key, key);
        _spec.Key = key;
        return Self;
    }

    /// <summary>
    /// Makes the parameter use list access.
    /// </summary>
    public TSelf AsList()
    {
        // This overwrites any earlier AsTree; whichever access call comes last wins.
        _spec.Access = GH_ParamAccess.list;
        return Self;
    }

    /// <summary>
    /// Makes the parameter use tree access.
    /// </summary>
    public TSelf AsTree()
    {
        _spec.Access = GH_ParamAccess.tree;
        return Self;
    }

    /// <summary>
    /// Makes the parameter optional.
    /// </summary>
    public TSelf Optional()
    {
        _spec.IsOptional = true;
        return Self;
    }

    /// <summary>
    /// Makes the parameter optional and hidden by default.
    /// </summary>
    public TSelf Hidden()
    {
        // Despite its summary, this changes only visibility; chain Optional as well if the input
        // must also be optional.
        _registry.UpdateVisibility(_spec.Key, false);
        _spec.Visibility = ParamVisibility.OptionalHidden;
        return Self;
    }

    /// <summary>
    /// Makes the parameter optional and visible by default, so it can be removed.
    /// </summary>
    public TSelf Removable()
    {
        // Visibility is updated under the current key, so calling this before WithKey uses the key
        // in place at that moment.
        _registry.UpdateVisibility(_spec.Key, true);
        _spec.Visibility = ParamVisibility.OptionalVisible;
        return Self;
    }
}

/// <summary>
/// Builder returned from registry.Add&lt;TParam&gt;().
/// </summary>
public class ParamBuilder<TParam> : ParamBuilder<TParam, ParamBuilder<TParam>>
    where TParam : IGH_Param, new()
{
    /// <summary>
    /// The self type closes the generic chain, so the modifiers return this builder type for
    /// chaining.
    /// </summary>
    internal ParamBuilder(ParamSpec<TParam> spec, ParamRegistry registry)
        : base(spec, registry)
    {
    }
}

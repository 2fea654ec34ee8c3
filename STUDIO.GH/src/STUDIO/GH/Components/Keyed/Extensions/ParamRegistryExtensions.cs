/*
 * Shortcut methods that register condition and change parameters on a ParamRegistry, each
 * forwarding to Add with the matching parameter type and returning its builder, so calls such as
 * Optional, Hidden or WithKey can follow.
 */
using STUDIO.GH.Components.Keyed.Specs;
using STUDIO.GH.Params;

namespace STUDIO.GH.Components.Keyed.Extensions;

/// <summary>
/// Each generic overload registers the typed parameter and each non-generic one the untyped
/// parameter; names, nicknames and descriptions pass through unchanged.
/// </summary>
public static class ParamRegistryExtensions
{
    /// <summary>
    /// Registers a condition parameter
    /// </summary>
    public static ParamBuilder<Condition_Param<T>> AddCondition<T>(
        this ParamRegistry registry,
        string name, string nickName, string description)
        => registry.Add<Condition_Param<T>>(name, nickName, description);

    /// <summary>
    /// Registers a condition parameter
    /// </summary>
    public static ParamBuilder<Condition_Param> AddCondition(
        this ParamRegistry registry,
        string name, string nickName, string description)
        => registry.Add<Condition_Param>(name, nickName, description);

    /// <summary>
    /// Registers a change parameter
    /// </summary>
    public static ParamBuilder<Change_Param<T>> AddChange<T>(
        this ParamRegistry registry,
        string name, string nickName, string description)
        => registry.Add<Change_Param<T>>(name, nickName, description);


    /// <summary>
    /// Registers a change parameter
    /// </summary>
    public static ParamBuilder<Change_Param> AddChange(
        this ParamRegistry registry,
        string name, string nickName, string description)
        => registry.Add<Change_Param>(name, nickName, description);
}

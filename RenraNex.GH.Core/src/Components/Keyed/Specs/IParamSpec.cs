using Grasshopper.Kernel;

namespace RenraNex.GH.Core.Components.Keyed.Specs;

/// <summary>
/// Describes a parameter to be created and registered on a keyed component.
/// </summary>
public interface IParamSpec
{
    /// <summary>
    /// The registry and the accessors look up inputs by this key, which can differ from Name.
    /// </summary>
    string Key { get; }
    string Name { get; }
    string NickName { get; }
    string Description { get; }
    GH_ParamAccess Access { get; }
    bool IsOptional { get; }
    ParamVisibility Visibility { get; }

    /// <summary>
    /// Each call builds a new param, so a component gets its own instance and does not share one
    /// with other components.
    /// </summary>
    IGH_Param CreateParam();
}

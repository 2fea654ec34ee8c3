namespace RenraNex.GH.Core.Components.Keyed.Specs;

/// <summary>
/// How a parameter is presented on the component.
/// </summary>
public enum ParamVisibility
{
    /// <summary>
    /// Visibility and IsOptional are set separately; Hidden and Removable set visibility only and
    /// never set IsOptional.
    /// </summary>
    Required = 0,
    OptionalVisible = 1,
    OptionalHidden = 2,
}

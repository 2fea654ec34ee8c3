using Grasshopper.Kernel;

namespace RenraNex.GH.Core.Components.Keyed.Specs;

/// <summary>
/// Spec describing a parameter of type <typeparamref name="TParam"/>.
/// </summary>
/// <typeparam name="TParam">The param type (e.g., Member_Param)</typeparam>
public partial class ParamSpec<TParam> : IParamSpec
    where TParam : IGH_Param, new()
{
    /// <summary>
    /// Key is internal set so that only ParamBuilder.WithKey changes it, and it changes the
    /// registry entry at the same time.
    /// </summary>
    public string Key { get; internal set; }

    public string Name { get; }

    public string NickName { get; }

    public string Description { get; }

    public GH_ParamAccess Access { get; internal set; }

    public bool IsOptional { get; internal set; }

    public ParamVisibility Visibility { get; internal set; }

    public ParamSpec(string name, string nickName, string description)
    {
        // The key starts out equal to the display name until WithKey replaces it.
        Key = name;
        Name = name;
        NickName = nickName;
        Description = description;
    }
}

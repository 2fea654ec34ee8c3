/*
 * Describes an input or output parameter by key, name and access, and creates the matching
 * Grasshopper parameter through CreateParam.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components.Keyed;

namespace STUDIO.GH.Components.Keyed.Specs
{
    public enum ParamVisibility { Required, OptionalVisible, OptionalHidden }

    public interface IParamSpec
    {
        string Key { get; }
        string Name { get; }
        string NickName { get; }
        string Description { get; }
        GH_ParamAccess Access { get; }
        bool IsOptional { get; }
        ParamVisibility Visibility { get; }

        IGH_Param CreateParam();
    }
}

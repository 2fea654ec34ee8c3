using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenraNex.GH.Core.Components.Keyed.Specs;

/// <summary>
/// Spec for GH_PersistentParam with typed default value support.
/// Use this for params that have persistent data (most param types).
/// </summary>
/// <typeparam name="TParam">The param type (e.g., Member_Param)</typeparam>
/// <typeparam name="TGoo">The goo type (e.g., Member_Goo)</typeparam>
/// <typeparam name="TValue">The value type (e.g., Member)</typeparam>
public class PersistentParamSpec<TParam, TGoo, TValue> : ParamSpec<TParam>
    where TParam : GH_PersistentParam<TGoo>, new()
    where TGoo : class, IGH_Goo, new()
{
    /// <summary>
    /// A null default is recorded as set, but CreateParam then writes no persistent data.
    /// </summary>
    private TValue? _defaultValue;
    private bool _hasDefault;

    public PersistentParamSpec(string name, string nickName, string description)
        : base(name, nickName, description)
    {
    }

    /// <summary>
    /// Sets the default value for this persistent param.
    /// </summary>
    public void SetDefault(TValue value)
    {
        _defaultValue = value;
        _hasDefault = true;
    }

    /// <summary>
    /// Creates the param and sets the default persistent data if configured.
    /// </summary>
    public override IGH_Param CreateParam()
    {
        var param = (TParam)base.CreateParam();

        if (_hasDefault && _defaultValue is not null)
        {
            // When TGoo derives from GH_Goo<TValue>, the value is wrapped in a new goo; otherwise
            // the raw value is handed to SetPersistentData.
            if (_isTypedGoo)
            {
                var goo = new TGoo();
                ((GH_Goo<TValue>)(object)goo).CastFrom(_defaultValue);
                param.SetPersistentData(goo);
            }
            else
            {
                param.SetPersistentData(_defaultValue);
            }
        }

        return param;
    }

    /// <summary>
    /// Computed once for each closed generic type, not on every call.
    /// </summary>
    private static readonly bool _isTypedGoo =
        typeof(GH_Goo<TValue>).IsAssignableFrom(typeof(TGoo));
}

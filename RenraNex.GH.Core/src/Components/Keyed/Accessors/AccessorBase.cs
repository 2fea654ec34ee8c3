namespace RenraNex.GH.Core.Components.Keyed.Accessors;

/// <summary>
/// Common interface for all accessors.
/// </summary>
public interface IAccessor
{
    /// <summary>Whether a value is present.</summary>
    bool HasValue { get; }

    /// <summary>Number of items.</summary>
    int Count { get; }
}

/// <summary>
/// Base for keyed input accessors: resolves the input index and reports errors and warnings.
/// </summary>
public abstract class AccessorBase<TValue, TSelf>
    where TSelf : AccessorBase<TValue, TSelf>
{
    protected readonly string _key;
    protected readonly ParamAccess _access;
    protected readonly int? _index;

    /// <summary>Whether a value is present.</summary>
    public abstract bool HasValue { get; }

    /// <summary>Number of items.</summary>
    public abstract int Count { get; }

    protected AccessorBase(string key, ParamAccess access)
    {
        _key = key;
        _access = access;
        // The index is null when no input is registered under the key, and the accessors then
        // leave the value missing.
        _index = access.GetInputRuntimeIndex(key);
    }

    /// <summary>The key of the input.</summary>
    public string Key => _key;

    protected void Error(string message)
    {
        _access.AddError(message);
    }

    protected void Warn(string message)
    {
        _access.AddWarning(message);
    }

    /// <summary>Adds an error if no value is present.</summary>
    public TSelf Require()
    {
        // This only adds an error; it does not throw, so the code that follows still runs.
        if (!HasValue)
            Error($"Input '{_key}' is required");
        return (TSelf)this;
    }

    /// <summary>Adds a warning if no value is present.</summary>
    public TSelf Prefer(string? message = null)
    {
        if (!HasValue)
            Warn(message ?? $"Input '{_key}' is not provided");
        return (TSelf)this;
    }
}

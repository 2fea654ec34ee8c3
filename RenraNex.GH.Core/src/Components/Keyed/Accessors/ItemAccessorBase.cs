using System.Diagnostics.CodeAnalysis;

namespace RenraNex.GH.Core.Components.Keyed.Accessors;

/// <summary>
/// Interface for all item accessors.
/// Allows generic extension methods to accept any item accessor type.
/// </summary>
public interface IItemAccessor<TValue> : IAccessor
{
    TValue? Get(bool throws = false);
    TValue Or(TValue defaultValue);
    TValue OrNew(Func<TValue> factory);
    bool TryGet([NotNullWhen(true)] out TValue? value);
}

/// <summary>
/// Shared validation methods for item accessors (Item and GooItem).
/// Provides Require(predicate/message), Prefer(predicate/message), and message-less convenience overloads.
/// </summary>
public abstract class ItemAccessorBase<TValue, TSelf> : AccessorBase<TValue, TSelf>, IItemAccessor<TValue>, IAccessor
    where TSelf : ItemAccessorBase<TValue, TSelf>
{
    protected bool _hasValue;
    protected TValue? _value;

    /// <summary>Whether a value is present.</summary>
    public override bool HasValue => _hasValue;

    /// <summary>Number of items (0 or 1).</summary>
    public override int Count => _hasValue ? 1 : 0;

    protected ItemAccessorBase(string key, ParamAccess access) : base(key, access)
    {
    }

    /// <summary>
    /// Requires the value to satisfy a predicate.
    /// Only validates if a value is present.
    /// </summary>
    public TSelf Require(Func<TValue, bool> predicate, string? message = null)
    {
        // A missing value passes this check; chain Require() to flag absence as an error.
        if (_hasValue && !predicate(_value!))
            Error(message ?? $"Input '{_key}' failed validation");
        return (TSelf)this;
    }

    /// <summary>
    /// Warns if the value does not satisfy a predicate.
    /// Only validates if a value is present.
    /// </summary>
    public TSelf Prefer(Func<TValue, bool> predicate, string? message = null)
    {
        if (_hasValue && !predicate(_value!))
            Warn(message ?? $"Input '{_key}' may have an issue");
        return (TSelf)this;
    }

    /// <summary>Gets the value (error added if missing, or throws if <paramref name="throws"/> is true).</summary>
    public TValue? Get(bool throws = false)
    {
        if (!_hasValue)
        {
            // Without throws, the result is default(TValue) and an error is recorded.
            Error($"Input '{_key}' has no data");
            if (throws) throw new Utilities.InputValidationException(_key);
        }
        return _value;
    }

    /// <summary>Gets the value or a default.</summary>
    public TValue Or(TValue defaultValue) => _hasValue ? _value! : defaultValue;

    /// <summary>Gets the value or a newly created instance (e.g. empty list).</summary>
    public TValue OrNew(Func<TValue> factory) => _hasValue ? _value! : factory();

    /// <summary>Attempts to get the value.</summary>
    public bool TryGet([NotNullWhen(true)] out TValue? value)
    {
        if (_hasValue)
        {
            value = _value!;
            return true;
        }
        value = default;
        return false;
    }

    /// <summary>Conditional action pattern.</summary>
    public TSelf Then(Action<TValue> action)
    {
        // The action runs only when a value is present; otherwise nothing is called.
        if (_hasValue) action(_value!);
        return (TSelf)this;
    }

    /// <summary>Conditional func pattern.</summary>
    public TResult? Then<TResult>(Func<TValue, TResult> func, TResult? defaultValue = default)
    {
        return _hasValue ? func(_value!) : defaultValue;
    }
}

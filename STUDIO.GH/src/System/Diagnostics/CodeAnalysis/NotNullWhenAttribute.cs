using System;
using System.Diagnostics.CodeAnalysis;

namespace System.Diagnostics.CodeAnalysis;

#if !NET6_0_OR_GREATER
/// <summary>Specifies that when a method returns <see cref="ReturnValue"/>, the parameter will not be <see langword="null"/> even if the corresponding type allows it.</summary>
#pragma warning disable IDE0079 // Remove unnecessary suppression
[ExcludeFromCodeCoverage]
#pragma warning restore IDE0079 // Remove unnecessary suppression
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class NotNullWhenAttribute : Attribute
{
    /// <summary>Initializes the attribute with the specified return value condition.</summary>
    /// <param name="returnValue">
    /// The return value condition. If the method returns this value, the associated parameter will not be <see langword="null"/>.
    /// </param>
    public NotNullWhenAttribute(bool returnValue)
    {
        ReturnValue = returnValue;
    }

    /// <summary>Gets the return value condition.</summary>
    public bool ReturnValue { get; }
}
#endif // !NET6_0_OR_GREATER

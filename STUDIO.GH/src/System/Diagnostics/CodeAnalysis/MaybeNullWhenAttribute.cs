using System;
using System.Diagnostics.CodeAnalysis;

namespace System.Diagnostics.CodeAnalysis;

#if !NET6_0_OR_GREATER
/// <summary>Specifies that an output may be <see langword="null"/> even if the type of the output is non-nullable.</summary>
/// <remarks>
/// <para>
/// This attribute allows one to indicate that a method will always return a non-<see langword="null"/> value unless the specified condition is met.
/// </para><para>
/// When applied to a parameter that is of an enumerable type, this indicates that the collection and all of its items are non-<see langword="null"/>
/// unless the specified return value is returned.
/// </para>
/// </remarks>
/// <param name="returnValue">
/// The condition parameter value. Code after the method will be considered to be non-<see langword="null"/> when
/// the parameter associated with this attribute matches this value.
/// </param>
#pragma warning disable IDE0079 // Remove unnecessary suppression
[ExcludeFromCodeCoverage]
#pragma warning restore IDE0079 // Remove unnecessary suppression
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class MaybeNullWhenAttribute : Attribute
{
    /// <summary>Initializes the attribute with the specified return value condition.</summary>
    /// <param name="returnValue">
    /// The return value condition. If the method returns this value, the associated parameter may be <see langword="null"/>.
    /// </param>
    public MaybeNullWhenAttribute(bool returnValue)
    {
        ReturnValue = returnValue;
    }

    /// <summary>Gets the return value condition.</summary>
    public bool ReturnValue { get; }
}
#endif // !NET6_0_OR_GREATER

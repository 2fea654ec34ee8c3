using System.Diagnostics.CodeAnalysis;

namespace System.Diagnostics.CodeAnalysis;

#if !NET8_0_OR_GREATER
/// <summary>
/// Indicates that a constant expression is expected for a parameter. This allows the
/// value of the argument to be validated by analyzers during design-time instead of
/// throwing an exception at runtime.
/// </summary>
/// <remarks>
/// If the argument at the use-site is not a constant expression, or if the constant
/// doesn't meet the required expectations, analyzers will warn during design-time.
/// Authors can customize the severity of diagnostics, such as by using
/// an EditorConfig file, to make it easier to detect issues sooner.
/// </remarks>
#pragma warning disable IDE0079 // Remove unnecessary suppression
[ExcludeFromCodeCoverage]
#pragma warning restore IDE0079 // Remove unnecessary suppression
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ConstantExpectedAttribute : Attribute
{
    /// <summary>
    /// The minimum value that the parameter is expected to have. It can be a string
    /// representing the expected value as a float. It can also be omitted, as when
    /// the expectation has no minimum value.
    /// </summary>
    public object? Min { get; set; }

    /// <summary>
    /// The maximum value, inclusive, that the parameter is expected to have. It can
    /// be a string representing the expected value as a float. It can also be omitted,
    /// as when the expectation has no maximum value.
    /// </summary>
    public object? Max { get; set; }

    // Specifies the expectation that a parameter has been passed a constant expression
    public ConstantExpectedAttribute()
    {

    }
}
#endif

using System;
using System.Diagnostics.CodeAnalysis;

namespace System.Diagnostics.CodeAnalysis;

#if !NET6_0_OR_GREATER

/// <summary>
/// Specifies that <see langword="null"/> is allowed as an input even if the
/// corresponding type disallows it.
/// </summary>
#pragma warning disable IDE0079 // Remove unnecessary suppression
[ExcludeFromCodeCoverage]
#pragma warning restore IDE0079 // Remove unnecessary suppression
[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property, Inherited = false)]
internal sealed class AllowNullAttribute : Attribute { }

#endif

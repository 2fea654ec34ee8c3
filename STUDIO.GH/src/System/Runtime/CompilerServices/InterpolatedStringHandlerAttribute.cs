using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices;

#if !NET6_0_OR_GREATER
#pragma warning disable IDE0079 // Remove unnecessary suppression
[ExcludeFromCodeCoverage]
#pragma warning restore IDE0079 // Remove unnecessary suppression
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
internal sealed class InterpolatedStringHandlerAttribute : Attribute
{
    // Exposes this attribute being usable
    public InterpolatedStringHandlerAttribute()
    {

    }
}
#endif

using System.Diagnostics.CodeAnalysis;

namespace System.Runtime.CompilerServices;

#if !NET5_0_OR_GREATER
#pragma warning disable IDE0079 // Remove unnecessary suppression
[ExcludeFromCodeCoverage]
#pragma warning restore IDE0079 // Remove unnecessary suppression
[AttributeUsage(AttributeTargets.Method, Inherited = false)]
internal sealed class ModuleInitializerAttribute : Attribute
{
    // Exposes this attribute being usable
    public ModuleInitializerAttribute()
    {

    }
}
#endif

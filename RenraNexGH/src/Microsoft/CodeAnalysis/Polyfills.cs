/*
 * Declares internal attribute types in the Microsoft.CodeAnalysis and
 * System.Runtime.CompilerServices namespaces, where nullable and ref-safety metadata is found by
 * type name. Because they are internal and sealed, they are visible only inside this assembly and
 * cannot be subclassed.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
        public EmbeddedAttribute() { }
    }
}

namespace System.Runtime.CompilerServices
{
    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class |
        global::System.AttributeTargets.Struct |
        global::System.AttributeTargets.Method |
        global::System.AttributeTargets.Interface |
        global::System.AttributeTargets.Delegate,
        AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : global::System.Attribute
    {
        /// <summary>
        /// Set once by the constructor and read-only afterwards.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte flag) { Flag = flag; }
    }

    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class |
        global::System.AttributeTargets.Property |
        global::System.AttributeTargets.Field |
        global::System.AttributeTargets.Event |
        global::System.AttributeTargets.Parameter |
        global::System.AttributeTargets.ReturnValue |
        global::System.AttributeTargets.GenericParameter,
        AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : global::System.Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// The single-byte form is wrapped in a one-element array, so both constructors expose the
        /// flags as a byte array; for example, flag 2 becomes [2].
        /// </summary>
        public NullableAttribute(byte flag) { NullableFlags = new byte[] { flag }; }
        public NullableAttribute(byte[] flags) { NullableFlags = flags; }
    }

    /// <summary>
    /// Allowed once per module and not inherited.
    /// </summary>
    [global::System.AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : global::System.Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(int version) { Version = version; }
    }
}

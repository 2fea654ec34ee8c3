#if !NET5_0_OR_GREATER

#pragma warning disable

namespace System.Runtime.CompilerServices
{
    /// <summary>
    ///     Used to indicate to the compiler that a method should be called
    ///     in its own module initializer.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [AttributeUsage (AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
        /// <summary>
        ///   Initializes a new instance of the
        ///   <see cref="ModuleInitializerAttribute"/> class.
        /// </summary>
        public ModuleInitializerAttribute ()
        {
        }
    }

    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [AttributeUsage (AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property,
                     AllowMultiple = false, Inherited = false)]
    internal sealed class OverloadResolutionPriorityAttribute : Attribute
    {
        /// <param name="priority">The priority of the attributed member.  Higher numbers are prioritized, lower numbers are de-prioritized. 0 is the default if no attribute is present.</param>
        public OverloadResolutionPriorityAttribute (int priority)
        {
            Priority = priority;
        }

        /// <summary>
        ///   Gets the priority of the attributed member.
        /// </summary>
        public int Priority { get; }
    }

    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal sealed class InterpolatedStringHandlerAttribute : Attribute
    {
        public InterpolatedStringHandlerAttribute ()
        {
        }
    }

#if !NET6_0_OR_GREATER
    /// <summary>
    /// Required modifier for a member.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property,
        AllowMultiple = false, Inherited = false)]
    internal sealed class RequiredMemberAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequiredMemberAttribute"/> class.
        /// </summary>
        public RequiredMemberAttribute ()
        {
        }
    }
#endif
}
#endif

namespace System.Diagnostics.CodeAnalysis
{
#if !NET5_0_OR_GREATER
    [AttributeUsage (AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
        Inherited = false)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed class AllowNullAttribute : Attribute
    {
        public AllowNullAttribute ()
        {
        }
    }

    [AttributeUsage (AttributeTargets.Parameter, Inherited = false)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed class ConstantExpectedAttribute : Attribute
    {
        public object? Min { get; set; }

        public object? Max { get; set; }

        public ConstantExpectedAttribute ()
        {
        }
    }

    [AttributeUsage (AttributeTargets.Method, Inherited = false)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed class DoesNotReturnAttribute : Attribute
    {
        public DoesNotReturnAttribute ()
        {
        }
    }
#endif

#if !NET6_0_OR_GREATER
    [AttributeUsage (AttributeTargets.Parameter, Inherited = false)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed class MaybeNullWhenAttribute : Attribute
    {
        public MaybeNullWhenAttribute (bool returnValue)
        {
            ReturnValue = returnValue;
        }

        public bool ReturnValue { get; }
    }

    [AttributeUsage (AttributeTargets.Parameter, Inherited = false)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed class NotNullWhenAttribute : Attribute
    {
        public NotNullWhenAttribute (bool returnValue)
        {
            ReturnValue = returnValue;
        }

        public bool ReturnValue { get; }
    }

    [AttributeUsage (AttributeTargets.Constructor, AllowMultiple = false, Inherited = false)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal sealed class SetsRequiredMembersAttribute : Attribute
    {
        public SetsRequiredMembersAttribute ()
        {
        }
    }
#endif
}

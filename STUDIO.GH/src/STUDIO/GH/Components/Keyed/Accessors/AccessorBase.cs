namespace STUDIO.GH.Components.Keyed.Accessors
{
    /// <summary>
    /// Shared base for keyed accessors. TSelf is the concrete accessor type, so the validation
    /// methods can return it and be chained. Data is read once, in each subclass constructor.
    /// </summary>
    public abstract class AccessorBase<TValue, TSelf>
        where TSelf : AccessorBase<TValue, TSelf>
    {
        protected readonly ParamAccess _access;
        protected readonly int? _index;
        protected readonly string _key;

        /// <summary>
        /// Whether the input has any data
        /// </summary>
        public abstract bool HasValue { get; }

        /// <summary>
        /// Number of items
        /// </summary>
        public abstract int Count { get; }

        protected AccessorBase(string key, ParamAccess access)
        {
            _key = key;
            _access = access;
            // The runtime index is resolved once, at construction. A null index means the key is
            // not currently an input, for example because it was removed. In that case subclasses
            // skip retrieval, and HasValue stays false.
            _index = access.GetInputRuntimeIndex(key);
        }

        /// <summary>
        /// The input key
        /// </summary>
        public string Key => _key;

        // Shared validation methods

        protected void Error(string message) => _access.AddError(message);
        /// <summary>
        /// Errors and warnings go to the component's message list through ParamAccess. They do not
        /// throw or stop the solve.
        /// </summary>
        protected void Warn(string message) => _access.AddWarning(message);

        /// <summary>
        /// Marks the input as required - triggers error if not provided
        /// </summary>
        public TSelf Require()
        {
            // Require only reports an error. Execution continues, so callers still get the default
            // from Get.
            if (!HasValue)
                Error($"Input '{_key}' is required");
            return (TSelf)this;
        }

        /// <summary>
        /// Marks the input as preferred - triggers warning if not provided
        /// </summary>
        public TSelf Prefer(string? message = null)
        {
            // A custom message replaces the default one entirely.
            if (!HasValue)
                Warn(message ?? $"Input '{_key}' is not provided");
            return (TSelf)this;
        }
    }
}

/*
 * Describes a fixed set of named choices for a text input. Each Option pairs a key with a factory
 * that produces its value. OptionParamSpec indexes the factories case-insensitively and lists the
 * keys in the param description, and OptionParamBuilder adds a default chosen by key. A chosen key
 * becomes a value through TryResolve, which runs the factory anew on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace STUDIO.GH.Components.Keyed.Specs
{
    public static class Option
    {
        /// <summary>
        /// Wraps a fixed value, so each resolve returns that same value (for a reference type, the
        /// same instance).
        /// </summary>
        public static Option<T> Value<T>(string key, T value) =>
            new(key, () => value);

        /// <summary>
        /// The factory runs on every resolve, so each call can produce a new value.
        /// </summary>
        public static Option<T> Factory<T>(string key, Func<T> factory) =>
            new(key, factory);
    }

    public sealed class Option<T>
    {
        /// <summary>
        /// Keys must be non-blank and factories non-null. Outside this assembly, options can only
        /// be built through the Option helpers.
        /// </summary>
        internal Option(string key, Func<T> factory)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentException("Option key cannot be empty.", nameof(key));

            Key = key;
            Factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        public string Key { get; }
        public Func<T> Factory { get; }
    }

    public sealed class OptionParamBuilder<T>
        : ParamBuilder<Param_String, OptionParamBuilder<T>>
    {
        private readonly OptionParamSpec<T> _optionSpec;

        internal OptionParamBuilder(OptionParamSpec<T> spec, ParamRegistry registry)
            : base(spec, registry)
        {
            _optionSpec = spec;
        }

        /// <summary>
        /// Sets the preferred option and automatically marks the param optional.
        /// </summary>
        public OptionParamBuilder<T> WithDefault(string optionKey)
        {
            // Checked case-insensitively, so "fast" matches an option named "Fast". The key
            // string, not the resolved value, is stored as the persistent default.
            if (!_optionSpec.ContainsKey(optionKey))
                throw new ArgumentException(
                    $"Option '{optionKey}' is not registered for param '{_spec.Key}'.",
                    nameof(optionKey));

            _optionSpec.SetDefault(optionKey);
            _spec.IsOptional = true;
            return this;
        }
    }

    public sealed class OptionParamSpec<T>
        : PersistentParamSpec<Param_String, GH_String, string>
    {
        private readonly Dictionary<string, Func<T>> _options;

        public OptionParamSpec(
            string name,
            string nickName,
            string description,
            IEnumerable<Option<T>> options)
            : base(name, nickName, AppendOptions(description, options))
        {
            // Duplicate keys, including ones that differ only in case, make ToDictionary throw.
            _options = options.ToDictionary(
                option => option.Key,
                option => option.Factory,
                StringComparer.OrdinalIgnoreCase);
        }

        public IReadOnlyCollection<string> Keys => _options.Keys;

        public bool ContainsKey(string key) => _options.ContainsKey(key);

        /// <summary>
        /// The factory runs on each successful call. An unknown key returns false and sets value to
        /// default.
        /// </summary>
        public bool TryResolve(string key, out T value)
        {
            if (_options.TryGetValue(key, out var factory))
            {
                value = factory();
                return true;
            }

            value = default!;
            return false;
        }

        /// <summary>
        /// Runs inside the base constructor call, so an empty option list throws before the
        /// dictionary is built. For the description "Mode" with options Fast and Slow, the result
        /// is "Mode", a blank line, "Options:", then "- Fast" and "- Slow" on their own lines.
        /// </summary>
        private static string AppendOptions(string description, IEnumerable<Option<T>> options)
        {
            var optionList = options.ToList();
            if (optionList.Count == 0)
                throw new ArgumentException("At least one option is required.", nameof(options));

            var optionsText = string.Join(Environment.NewLine, optionList.Select(option => $"- {option.Key}"));

            return $"{description}{Environment.NewLine}{Environment.NewLine}Options:{Environment.NewLine}{optionsText}";
        }
    }
}

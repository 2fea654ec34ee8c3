/*
 * Exception that marks failed input validation and can carry the offending parameter key;
 * ParameterKey stays null with the parameterless constructor.
 */
using System;

namespace STUDIO.GH.Components.Keyed.Utilities
{
    public class InputValidationException : Exception
    {
        public string ParameterKey { get; }

        public InputValidationException()
            : base($"Input validation failed") { }

        public InputValidationException(string key)
            : base($"Input validation failed for '{key}'")
        {
            ParameterKey = key;
        }
    }
}

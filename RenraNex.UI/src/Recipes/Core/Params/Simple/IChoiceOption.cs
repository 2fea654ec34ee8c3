namespace RenraNex.UI.Recipes.Core.Params.Simple;

/// <summary>
/// One selectable entry, readable without knowing its value type.
/// </summary>
public interface IChoiceOption
{
	string Label { get; }
	object? UntypedValue { get; }
}

// Provides access to a generically-typed value
public interface IChoiceOption<T> : IChoiceOption
{
	/// <summary>
	/// Hides the object-typed UntypedValue with a typed one.
	/// </summary>
	new T UntypedValue { get; }
	T Value { get; }
}

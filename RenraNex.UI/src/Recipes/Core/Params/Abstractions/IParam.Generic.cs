/*
 * Adds a typed, read-write Value and property-change notification to a parameter.
 */
using System.ComponentModel;

namespace RenraNex.UI.Recipes.Core.Params.Abstractions;

public interface IParam<T> : IParam, INotifyPropertyChanged
{
	T Value { get; set; }
	
}

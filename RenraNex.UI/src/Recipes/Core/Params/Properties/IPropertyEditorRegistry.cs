/*
 * Turns a property type into a parameter whose value is an IProperty, so that each property type
 * gets its own editor.
 */
using RenraNex.UI.Recipes.Core.Params.Abstractions;
using STUDIO.Core.DataStructures.PropertyPaths.Abstractions;

namespace RenraNex.UI.Recipes.Core.Params.Properties;

public interface IPropertyEditorRegistry
{
	IParam<IProperty> Create(Type propertyType);
}

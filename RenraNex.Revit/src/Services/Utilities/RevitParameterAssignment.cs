/*
 * Pairs a Revit parameter name with a value of any type.
 */
namespace RenraNex.Revit.Services.Utilities;

public record RevitParameterAssignment(string ParameterName, object Value);

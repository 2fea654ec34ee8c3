// Imported by callers (003 CompositeConverter) without using any type from it.
namespace STUDIO.Revit.Logging { }

/*
 * Grasshopper ribbon category and subcategory names for Data Flow.
 */
namespace DataFlow.GH;

internal static class DataFlowGhConstants
{
    public const string Category = "Data Flow";
    public const string ProjectSubcategory = "Project";
}

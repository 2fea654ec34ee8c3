using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace DataFlow.GH;

public sealed class DataFlowAssemblyInfo : GH_AssemblyInfo
{
    public override string Name => "Data Flow";
    public override Bitmap Icon => null;
    public override string Description => "Grasshopper components for resolving project-relative Data Flow paths.";
    public override Guid Id => new Guid("9fdd2dc3-a1df-41f7-9510-b3983061383d");
    public override string AuthorName => "Northwind Builders";
    public override string AuthorContact => string.Empty;
}

using STUDIO.GH.Params.Base;
using RenraNex.Projects;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a base class for goo containers that wrap RenraNexObject instances for Grasshopper.
    /// </summary>
    /// <typeparam name="T">The type of RenraNexObject.</typeparam>
    public abstract class GH_RenraNexObjectGoo<T> : GH_SerializableGoo<T> where T : IRenraNexObject
    { }
}

using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.GH.Params.Base;
using RenraNex.Projects;
using System.Text.Json;

namespace RenraNex.GH.Core.Params
{
    /// <summary>
    /// Represents a geometric Goo type that encapsulates an IRenraNexObject instance.
    /// This class is designed to be serializable.
    /// </summary>
    /// <typeparam name="T">The type of the stored IRenraNexObject.</typeparam>
    public abstract class GH_RenraNexObjectGeometricGoo<T> : GH_SerializableGeometricGoo<T> where T : IRenraNexObject
    { }
}

/*
 * Contract for a one-dimensional space over a Domain with child spaces, condition filtering and
 * GetFreeDomains, which takes a blocked-space condition and a tolerance defaulting to 1e-9.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using System.Collections.Generic;

namespace RenraNex.Sandbox.GH.WallSplit;

public interface ISpace1d :
    IGeometry1d,
    IBoundable1d,
    ITransformable1d,
    IPrototype<ISpace1d>,
    IAttributable
{
    Domain Domain { get; }
    List<ISpace1d> Children { get; }
    IEnumerable<ISpace1d> Where(ICondition<ISpace1d> condition);
    ISpace1d WithChild(ISpace1d child);
    IReadOnlyList<Domain> GetFreeDomains(ICondition<ISpace1d> blockedCondition, double tolerance = 1e-9);
}

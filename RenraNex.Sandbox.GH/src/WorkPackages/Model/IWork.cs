/*
 * A work item holding assets and child work items, so work forms a tree.
 */
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Projects;
using System.Collections.Generic;

namespace RenraNex.Sandbox.GH.WorkPackages.Model;

public interface IWork : IRenraNexObject, IScalable, IPrototype<IWork>
{
    List<IWorkAsset> Assets { get; }
    List<IWork> Children { get; }
}

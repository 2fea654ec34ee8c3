/*
 * An asset of a work item that can be exported to a path.
 */
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Projects;

namespace RenraNex.Sandbox.GH.WorkPackages.Model;

public interface IWorkAsset : IRenraNexObject, IScalable, IPrototype<IWorkAsset>
{
    void Export(string path);
}

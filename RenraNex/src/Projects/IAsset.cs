/*
 * Describes an asset that holds an id and an object value and can add itself to the project.
 */
using System;

namespace RenraNex.Projects
{
    public interface IAsset
    {
        void AddToProject();

        IRenraNexObject Value { get; }
        Guid Id { get; }
    }
}

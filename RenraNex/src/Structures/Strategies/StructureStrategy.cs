/*
 * Base for strategies that act on a structure through a single Execute call.
 */
using STUDIO.Core.Data;

namespace RenraNex.Structures.Strategies
{
    public abstract class StructureStrategy : Recipes.IStrategy<Structure>
    {
        public abstract void Execute(Structure renraNexObject);
    }
}

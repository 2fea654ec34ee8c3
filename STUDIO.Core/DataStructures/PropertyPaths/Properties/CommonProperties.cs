// Built-in property segments: Id and Name.
using STUDIO.Core.Utility.Interfaces;

namespace STUDIO.Core.DataStructures.PropertyPaths.Properties
{
    public class IdProperty : PropertyBase<Identifiable, Guid>
    {
        public override string Name => "Id";
        /// <summary>
        /// Guid is a value type, so a null object gives Guid.Empty instead of null.
        /// </summary>
        public override Guid Get(Identifiable obj) => obj?.Id ?? Guid.Empty;
    }

    public class NameProperty : PropertyBase<INamed, string>
    {
        public override string Name => "Name";
        /// <summary>
        /// A null object gives a null name.
        /// </summary>
        public override string Get(INamed obj) => obj?.Name;
    }
}

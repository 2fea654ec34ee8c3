using System;
using System.Collections.Generic;

namespace RenraNex.UI.ViewModels.Services.ControlModes
{
    /// <summary>
    /// This class is used as a data structure for a very specific type of serialization
    /// where each control mode essentially loads its own data while maintaining a mapping of
    /// structure IDs and mode names itself.
    /// </summary>
    public class ControlServiceState
    {
        /// <summary>
        /// Keyed by mode name; each value is that mode's own serialized state as a string.
        /// </summary>
        public Dictionary<string, string> HandlerStructureMaps { get; set; } = new();
        /// <summary>
        /// Keyed by structure id; each value lists the names of the modes active on it.
        /// </summary>
        public Dictionary<Guid, List<string>> StructureHandlerMap { get; set; } = new();
    }
}

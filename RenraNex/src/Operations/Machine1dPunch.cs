using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Serialization.Discriminated.Converters;
using RenraNex.Machines;
using RenraNex.Projects;

namespace RenraNex.Operations
{
    /// <summary>
    /// Older files used the first alias; both still deserialize, and new files are written with the
    /// preferred one.
    /// </summary>
    [JsonTypeAlias("RenraNex.Stud.Operations.StudOperation")]
    [JsonTypeAlias("RenraNex.Operations.Machine1dPunch", Preferred = true)]
    public class Machine1dPunch : Operation, IMachine1dPunch
    {
        /// <summary>
        /// Machine got from MachineID, return null if no machine found.
        /// </summary>
        [JsonIgnore]
        private IMachine1dPunchType _type;
        [JsonIgnore]
        public IMachine1dPunchType Type
        {
            get
            {
                // With no machine id the type set directly is used; otherwise the type is looked
                // up by Name on the active project's machine each time, and null comes back if the
                // machine is missing or cannot punch.
                if (MachineId == Guid.Empty) return _type;
                if (!RenraNexProject.ActiveProject.Machines.TryGet(MachineId, out IMachine m)
                    || m is not IPunchMachine1d pm)
                    return null;
                return pm.GetOperation(Name); 
            }
            set
            {
                _type = value;
                if (value != null)
                {
                    // Name is kept in step so the operation can be found again through its machine
                    // after serialization.
                    Name = value.Name;
                }
            }
        }
        public Guid MachineId { get; set; } = Guid.Empty;
        [JsonConstructor]
        public Machine1dPunch(
            string name,
            double location,
            OperationSource operationSource,
            Guid creator,
            Guid machineId) : base(location, operationSource, creator)
        {
            Name = name;
            this.MachineId = machineId;
        }
        /// <summary>
        /// Initiates a 1D machine punch operation
        /// </summary>
        /// <param name="type">Type of operation</param>
        /// <param name="location">Location on linear element</param>
        /// <param name="operationSource">Origin of the operation</param>
        /// <param name="creator">ID of the user that generated the operation</param>
        public Machine1dPunch(
            IMachine1dPunchType type,
            double location,
            OperationSource operationSource,
            Guid creator) : base(location, operationSource, creator)
        {
            Type = type;
        }
        public Machine1dPunch(
            string name,
            double location,
            OperationSource operationSource,
            Guid creator) : base(location, operationSource, creator)
        {
            Name = name;
        }
        public override IOperation Duplicate()
        {
            // The copy carries the name, the machine id and any type set directly.
            var copy = new Machine1dPunch(Name, Location, this.OperationSource, this.Creator, MachineId);
            copy._type = _type;
            return copy;
        }
    }
}

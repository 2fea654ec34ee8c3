/*
 * Describes an operation on a stud that is stored by name. Its type is resolved on read from the
 * machine under MachineId in the active project. Only Name and MachineId tie an instance to a
 * type, and Type is left out of JSON and recomputed on each read.
 */
using System;
using System.Text.Json.Serialization;
using RenraNex.Operations;
using RenraNex.Projects;

namespace RenraNex.Stud.Operations
{
    [Serializable]
    [JsonDerivedType(typeof(StudOperation), "RenraNex.Stud.Operations.StudOperation")]
    public class StudOperation : Operation
    {
        public override string Name { get; set; }

        [JsonIgnore]
        public IStudOperationType Type
        {
            get
            {
                // This explicit cast throws when the machine found is not a StudMachine.
                var machine = (Machines.StudMachine)RenraNexProject.ActiveProject.Machines[MachineId];
                // Returns null when the machine is null or when its operation under this name is
                // not an IStudOperationType.
                return machine?.GetOperation(Name) as IStudOperationType;
            }
            set
            {
                // Only the name is kept and a null value is ignored, so the type resolved later
                // depends on MachineId.
                if (value != null) Name = value.Name;
            }
        }

        public Guid MachineId { get; set; } = Guid.Empty;

        public StudOperation(IStudOperationType type, double location, OperationSource operationSource, Guid creator) : base(location, operationSource, creator)
        {
            Type = type;
            Location = location;
        }
        
        [JsonConstructor]
        public StudOperation(string name, double location, OperationSource operationSource, Guid creator) : base(location, operationSource, creator)
        {
            Name = name;
        }

        /// <summary>
        /// Copies MachineId as well, so the copy resolves the same operation type.
        /// </summary>
        public override IOperation Duplicate()
        {
            return new StudOperation(Name, Location, OperationSource, Creator) {MachineId = MachineId};
        }
    }
}

/*
 * Records a stud operation by the name of its operation type and the id of the machine that
 * defines it, so JSON stores only the name. The Type getter resolves the name on each read: it
 * looks up MachineId in the active project's machine table, casts the result to StudMachine and
 * asks it for the operation with that name.
 */
using System.Text.Json.Serialization;
using RenraNex.Machines;
using RenraNex.Projects;
using System;

namespace RenraNex.Operations
{
    [Serializable]
    [JsonDerivedType(typeof(StudOperation), typeof(StudOperation).FullName)]
    public class StudOperation : Operation
    {
        public override string Name { get; set; }

        [JsonIgnore]
        public IStudOperationType Type
        {
            // A null machine entry gives a null type, but an entry that is not a StudMachine makes
            // the cast throw.
            get => ( (StudMachine)RenraNexProject.ActiveProject.Machines[MachineId] )?.GetOperation(Name);
            set
            {
                // Assigning null leaves the current Name unchanged.
                if (value is not null)
                    Name = value.Name;
            }
        }

        public Guid MachineId { get; set; } = Guid.Empty;

        public StudOperation(IStudOperationType type, double location, OperationSource operationSource, Guid creator) : base(location, operationSource, creator)
        {
            this.Type = type;
            this.Location = location;
        }

        [JsonConstructor]
        public StudOperation(string name, double location, OperationSource operationSource, Guid creator) : base(location, operationSource, creator)
        {
            Name = name;
        }

        public override IOperation Duplicate()
        {
            return new StudOperation(Name, Location, OperationSource, Creator)
            {
                MachineId = MachineId
            };
        }
    }
}

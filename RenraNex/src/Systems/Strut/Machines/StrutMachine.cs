/*
 * Punching machine for strut that holds the section dimensions and a name-keyed set of punch
 * types, and scales both together. Punch types are stored in a dictionary so that GetOperation
 * finds one by name; the Operations property is the list view used to read or replace them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Export;
using STUDIO.Core.Geometry;
using RenraNex.IO.Export;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;

namespace RenraNex.Systems.Strut.Machines
{
    public class StrutMachine : Machine, IPunchMachine1d
    {
        public double Width { get; set; }
        public double Height { get; set; }

        public double LipWidth { get; set; }
        public double LipReturn { get; set; }

        public List<IMachine1dPunchType> Operations
        {
            // Each get builds a new list from the dictionary values, so adding to that list does
            // not change the machine.
            get { return _operations.Values.ToList(); }
            set
            {
                // Setting replaces all operations. Dictionary.Add throws ArgumentException when
                // two types share the same Name, and the types added before that point stay in
                // place.
                _operations.Clear();
                foreach (var operationType in value)
                {
                    _operations.Add(operationType.Name, operationType);
                }
            }
        }

        // Dictionary for efficient lookup of operations by name
        private Dictionary<string, IMachine1dPunchType> _operations = new Dictionary<string, IMachine1dPunchType>();

        #region Construction

        [JsonConstructor]
        public StrutMachine()
        {
        }

        public StrutMachine(string name)
        {
            Name = name;
        }

        #endregion

        #region Methods

        public override IExportableData CreateExportData(IEnumerable<Member> members, FabExportOptions options)
        {
            return MemberExporter.CreateExportData(this, members, options);
        }

        public override void Scale(double factor)
        {
            Width *= factor;
            Height *= factor;
            LipWidth *= factor;
            LipReturn *= factor;
            // The copied list holds the same operation objects as the dictionary, so scaling them
            // scales the stored ones.
            foreach (var op in Operations)
            {
                 op.Scale(factor);
            }
        }

        /// <summary>
        /// Dictionary lookup
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IMachine1dPunchType GetOperation(string name)
        {
            // A missing name gives null; a null name makes TryGetValue throw
            // ArgumentNullException.
            _operations.TryGetValue(name, out IMachine1dPunchType operation);
            return operation;
        }

        #endregion
    }
}

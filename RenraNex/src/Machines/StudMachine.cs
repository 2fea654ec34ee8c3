/*
 * Describes a stud-forming machine by its profile dimensions and the named stud operation types it
 * offers, which are stored in a private dictionary keyed by name. The Operations property rebuilds
 * that dictionary from a list and returns a new list of its values, while GetOperation looks an
 * operation up by name. Export is handed to MemberExporter, which the constructor sets to a
 * HowickExporter. Equals and GetHashCode compare the name, units, dimensions and operations, and
 * Scale multiplies the four dimensions and each operation in place.
 */
using RenraNex.Export;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Utility;
using STUDIO.Core.Export;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Machines
{
	[Serializable]
	[JsonDerivedType(typeof(StudMachine), "RenraNex.Machines.StudMachine")]
	public class StudMachine : Machine
	{
		public override IMemberExporter MemberExporter { get; set; }

		public double Width { get; set; } = 3.625;
		public double Height { get; set; } = 1.625;

		/// <summary>
		/// Height of a ribbed member's web.
		/// </summary>
		public double RibbedHeight { get; set; } = 1.406;

		public double LipWidth { get; set; } = 0.5;

		/// <summary>
		/// Whether the machine supports ribbed studs. Independent of operations.
		/// </summary>
		public bool SupportsRibbedStuds { get; set; } = true;

		/// <summary>
		/// Keys are operation names, so two operations with the same name cannot both be stored.
		/// </summary>
		private Dictionary<string, StudOperationType> _operations = new Dictionary<string, StudOperationType>();
		public List<StudOperationType> Operations
		{
			// A new list is built on each read, so adding to or removing from the returned list
			// leaves the machine unchanged.
			get => _operations.Values.ToList();
			set
			{
				// Assignment replaces every entry, and Dictionary.Add throws on a duplicate or
				// null name.
				_operations.Clear();
                foreach (StudOperationType item in value)
                {
					_operations.Add(item.Name, item);
                }
			}
		}
		
		public StudMachine() : this("StudMachine")
		{
		}

		public StudMachine(string name)
		{
			Name = name;
			MemberExporter = new HowickExporter();
		}


		/// <summary>
		/// Gets the operation type for the machine based on its name
		/// </summary>
		/// <returns>The found <see cref="StudOperationType"/> for the <paramref name="name"/>, or null</returns>
		public StudOperationType GetOperation(string name)
		{
			// A missing name gives null, but a null name throws from TryGetValue.
			if (_operations.TryGetValue(name, out StudOperationType operation))
				return operation;
			return null;
		}

		public override IExportableData CreateExportData(string folderPath, string fileName, IEnumerable<Member> members)
		{
			return MemberExporter.CreateExportData(this, members, folderPath, fileName);
		}

        public override string ToString()
        {
            return $"Machine: {Name} ";
        }
        public override int GetHashCode()
        {
            List<object> inputs = new()
            {
                Name,
                LengthUnits,
                Width,
                Height,
                RibbedHeight,
				LipWidth,
            };
            inputs.AddRange(Operations);
            IEnumerable<int> hashes = inputs.Select(p => p.GetHashCode());
            // Each step shifts left by 2 and XORs the next hash, so hashes 3 then 5 give (4^3)=7,
            // then (28^5)=25.
            int hash = 1;
            foreach (int i in hashes)
                hash = (hash << 2) ^ i;
            return hash;
        }

        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so an instance of a subclass never equals a
            // StudMachine.
            if (obj == null || GetType().Equals(obj.GetType()) is not true)
                return false;

            StudMachine other = (StudMachine)obj;
            if (other.Name != this.Name)
                return false;
            if (other.LengthUnits != this.LengthUnits)
                return false;
            if (other.Width != this.Width)
                return false;
            if (other.Height != this.Height)
                return false;
            if (other.RibbedHeight != this.RibbedHeight)
                return false;
            if (other.LipWidth != this.LipWidth)
                return false;

            // Quick check for amount of operations
            if (other.Operations.Count != this.Operations.Count)
                return false;
            // With the counts already equal, each of this machine's operations must be found in
            // the other's by StudOperationType equality.
            foreach (StudOperationType op in this.Operations)
            {
                if (!other.Operations.Contains(op))
                    return false;
            }

            if (other.SupportsRibbedStuds != this.SupportsRibbedStuds)
                return false;
            return true;
        }

        /// <summary>
        /// LengthUnits is left unchanged, so the caller chooses a factor that matches any unit
        /// conversion.
        /// </summary>
        public override void Scale(double factor)
        {
            Width *= factor;
            Height *= factor;
            RibbedHeight *= factor;
            LipWidth *= factor;
            foreach(StudOperationType op in Operations)
                op.Scale(factor);
        }
	}
}

/*
 * Describes a stud machine as its profile dimensions plus a set of punch operations keyed by name,
 * and gives it value equality, hashing, scaling and export. Operations live in a dictionary so
 * GetOperation can look them up by name. The Operations property copies the values out on get and
 * rebuilds the dictionary on set. Export is handed to MemberExporter, which only the name
 * constructor assigns.
 */
using System.Collections.Generic;
using System.Linq;
using RenraNex.Stud.IO.Export;
using System.Text.Json.Serialization;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.IO.Export;
using STUDIO.Core.Export;

namespace RenraNex.Stud.Machines;

[JsonDerivedType(typeof(StudMachine), "RenraNex.Stud.Machines.StudMachine")]
[System.Serializable]
public class StudMachine : Machine, IPunchMachine1d
{
    public double Width { get; set; } = 3.625;

    public double Height { get; set; } = 1.625;

    [JsonIgnore]
    public double FlangeHeight => this.Height;

    public double RibbedHeight { get; set; } = 1.406;

    public double LipWidth {get;set;} = 0.5;

    private Dictionary<string, IMachine1dPunchType> _operations = new Dictionary<string, IMachine1dPunchType>();

    /// <summary>
    /// Each get builds a new list, so adding to or removing from that list does not change the
    /// machine's operations.
    /// </summary>
    public List<IMachine1dPunchType> Operations { get => _operations.Values.ToList(); 
        set { 
            _operations.Clear();
            foreach(var operationType in value) {
                // Add throws on a duplicate name, and because the dictionary was cleared first, it
                // is left holding only the operations added before the duplicate.
                this._operations.Add(operationType.Name, operationType);
            }
        }  }

    // In some machines, a profile might not support the ribbing and will just ignore it.
    // In the M1500 Question mark example, the 1.5"x3.625" profile will NOT put it's rib on, despite being
    // able to.
    public bool SupportsRibbedStuds { get; set; } = true;

    [JsonConstructor]
    public StudMachine() { }

    public StudMachine(string name)
    {
        Name = name;

        MemberExporter = new HowickExporter();
    }

    public IMachine1dPunchType GetOperation(string name)
    {
        // An unknown name leaves operation at its default, so the caller gets null instead of an
        // exception.
        _operations.TryGetValue(name, out IMachine1dPunchType operation);
        return operation;
    }


    public override IExportableData CreateExportData(IEnumerable<Member> members, FabExportOptions options)
    {
        return this.MemberExporter.CreateExportData(this, members, options);
    }

    public override string ToString()
    {
        return $"Machine: {this.Name} ";
    }

    public override int GetHashCode()
    {
        var obs = new List<object>()
        {
            this.Name,
            this.LengthUnits,
            this.Width,
            this.Height,
            this.RibbedHeight,
            this.LipWidth
        };

        // Operation hashes are summed so their order does not matter.
        obs.Add(Operations.Aggregate(0, (h, op) => unchecked(h + op.GetHashCode())));

        // Field hashes are folded in order as (acc << 2) ^ h, starting from 1, so reordering the
        // list changes the result.
        return obs.Select(p => p.GetHashCode()).Aggregate(1, (i1, i2) => (i1 << 2) ^ i2);
    }

    public override bool Equals(object obj)
    {
        if (obj == null || !GetType().Equals(obj.GetType()))
            return false;

        StudMachine machine = (StudMachine)obj;

        if (machine.Name != this.Name) return false;
        if (machine.LengthUnits != this.LengthUnits) return false;
        if (machine.Width != this.Width) return false;
        if (machine.Height != this.Height) return false;
        if (machine.RibbedHeight != this.RibbedHeight) return false;
        if (machine.LipWidth != this.LipWidth) return false;

        // Equal counts together with containment compare the operations regardless of order,
        // relying on each operation's own Equals.
        if (machine.Operations.Count != Operations.Count) return false;
        foreach (IMachine1dPunchType op in Operations)
        {
            if (!machine.Operations.Contains(op))
                return false;
        }
        if (machine.SupportsRibbedStuds != this.SupportsRibbedStuds) return false;

        return true;
    }

    public override void Scale(double factor)
    {
        // Every length dimension and each operation is scaled by the same factor; FlangeHeight
        // follows Height automatically.
        Width *= factor;
        Height *= factor;
        RibbedHeight *= factor;
        LipWidth *= factor;

        foreach (IMachine1dPunchType op in Operations)
            op.Scale(factor);
    }

}

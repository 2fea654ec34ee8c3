/*
 * Bidirectional index of control bindings held in four dictionaries: control to object, object to
 * control, structure to its set of object ids, and object to structure. Add writes all four,
 * Remove drops a whole structure, and RemoveBindings drops single bindings. No binding objects are
 * stored. TryGetBinding builds a new ControlBinding on each call from the two object-keyed
 * dictionaries.
 */
namespace RenraNex.UI.ViewModels.Services.ControlModes;

public class ControlBindingMap<TControlIdentifier>
{
    public Dictionary<TControlIdentifier, Guid> ControlToSFObject { get; set; } = [];

    public Dictionary<Guid, TControlIdentifier> SFObjectToControl { get; set; } = [];

    /// <summary>
    /// Structure -> SF Objects
    /// </summary>
    public Dictionary<Guid, HashSet<Guid>> StructureToSFObject { get; set; } = [];

    /// <summary>
    /// SF Object -> Structure
    /// </summary>
    public Dictionary<Guid, Guid> SFObjectToStructure { get; set; } = [];

    public ControlBindingMap()
    {

    }

    /// <summary>
    /// Re-adding an object id overwrites its control and structure entries; entries keyed by its
    /// earlier control id or in its earlier structure's set are left as they were.
    /// </summary>
    public void Add(Guid structureId, Guid sfObjectId, TControlIdentifier controlId)
    {
        if (!StructureToSFObject.TryGetValue(structureId, out var sfObjects))
        {
            StructureToSFObject[structureId] = sfObjects = [];
        }

        sfObjects.Add(sfObjectId);
        SFObjectToControl[sfObjectId] = controlId;
        ControlToSFObject[controlId] = sfObjectId;
        SFObjectToStructure[sfObjectId] = structureId;
    }

    public void Remove(Guid structureId)
    {
        if (!StructureToSFObject.TryGetValue(structureId, out var sfObjects))
        {
            return;
        }

        foreach (var sfObjectId in sfObjects)
        {
            // Expects every object in the structure's set to still have a control entry; the
            // indexer throws KeyNotFoundException otherwise.
            var controlId = SFObjectToControl[sfObjectId];
            SFObjectToControl.Remove(sfObjectId);
            ControlToSFObject.Remove(controlId);
            SFObjectToStructure.Remove(sfObjectId);
        }

        StructureToSFObject.Remove(structureId);
    }

    /// <summary>
    /// Unknown ids are ignored by Dictionary.Remove. The structure's set is kept even when emptied,
    /// so GetStructureControlIds then returns an empty list instead of throwing.
    /// </summary>
    public void RemoveBindings(List<IControlBinding<TControlIdentifier>> bindings)
    {
        foreach (var binding in bindings)
        {
            ControlToSFObject.Remove(binding.ControlIdentifier);
            SFObjectToControl.Remove(binding.RenraNexObjectId);
            SFObjectToStructure.Remove(binding.RenraNexObjectId);
            if (StructureToSFObject.TryGetValue(binding.StructureId, out var sfObjects))
            {
                sfObjects.Remove(binding.RenraNexObjectId);
            }
        }
    }

    /// <summary>
    /// Merges through Add, so the other map's entries win on shared ids; throws if the other map
    /// has an object without a structure entry.
    /// </summary>
    public void Append(ControlBindingMap<TControlIdentifier> map)
    {
        foreach (var kvp in map.SFObjectToControl)
        {
            var sfObjectId = kvp.Key;
            var controlId = kvp.Value;
            var structureId = map.SFObjectToStructure[sfObjectId];
            Add(structureId, sfObjectId, controlId);
        }
    }

    public List<IControlBinding<TControlIdentifier>> GetAllBindings()
    {
        // Order follows dictionary enumeration, which is not guaranteed.
        return StructureToSFObject
            .Keys
            .SelectMany(GetStructureBindings)
            .ToList();
    }

    /// <summary>
    /// Example: a structure with objects A and B bound to controls 1 and 2 gives [1, 2]; an unknown
    /// structure id throws, while GetStructureBindings returns an empty list.
    /// </summary>
    public List<TControlIdentifier> GetStructureControlIds(Guid structureId)
    {
        if (StructureToSFObject.TryGetValue(structureId, out var sfObjects))
        {
            return sfObjects
                .Select(sfId => SFObjectToControl[sfId])
                .Where(controlId => controlId != null) // Assuming controlId can be null
                .ToList();
        }

        throw new ArgumentOutOfRangeException(nameof(structureId), "No Control Identifiers found for the specified structure ID.");
    }

    public List<IControlBinding<TControlIdentifier>> GetStructureBindings(Guid structureId)
    {
        List<IControlBinding<TControlIdentifier>> bindings = [];

        if (StructureToSFObject.TryGetValue(structureId, out var sfObjects))
        {
            foreach (var sfObjectId in sfObjects)
            {
                if (TryGetBinding(sfObjectId, out var binding))
                {
                    if (binding != null)
                    {
                        bindings.Add(binding);
                    }
                }
            }
        }

        return bindings;
    }

    public bool TryGetBinding(Guid sfObjectId, out IControlBinding<TControlIdentifier>? binding)
    {
        binding = null;
        // A binding exists only when the object has both a control entry and a structure entry.
        if (SFObjectToControl.TryGetValue(sfObjectId, out var controlId) &&
            SFObjectToStructure.TryGetValue(sfObjectId, out var structureId))
        {
            binding = new ControlBinding<TControlIdentifier>(controlId, sfObjectId, structureId);
            return true;
        }

        return false;
    }

    public void Clear()
    {
        ControlToSFObject.Clear();
        SFObjectToControl.Clear();
        StructureToSFObject.Clear();
        SFObjectToStructure.Clear();
    }
}

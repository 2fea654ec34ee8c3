/*
 * Extension methods that turn a structure or a machine into indented JSON text, building fresh
 * serializer options on each call. The structure version registers the structure and member
 * converters, so nested members go through MemberConverter.
 */
using RenraNex.Machines;
using RenraNex.Projects;
using RenraNex.Structures;
using System.Text.Json;

namespace RenraNex.Serialization
{
    public static class SerializationExtensions
    {
        public static string ToJson(this Structure structure)
        {
            JsonSerializerOptions options = new JsonSerializerOptions() { WriteIndented = true };
            options.Converters.Add(new StructureConverter());
            options.Converters.Add(new MemberConverter());

            return JsonSerializer.Serialize(structure, options);
        }

        public static string ToJson(this IMachine machine)
        {
            JsonSerializerOptions options = new JsonSerializerOptions() { WriteIndented = true };
            return JsonSerializer.Serialize(machine, options);
        }
    }
}

/*
 * Converts a whole RenraNexProject, the top-level object of a .stud file. Read parses the object
 * once into a JsonDocument and assigns the scalar settings directly. It passes each asset table
 * section to a new AssetTableConverter through a reader built over that section's bytes, then
 * deserializes each entry of Structures through JsonSerializer with the same options. Write emits
 * the same sections by name with the same table converter types, so the format stays symmetric;
 * only LengthUnits and Recipes may be missing on read.
 */
using STUDIO.Core.Geometry.Units;
using RenraNex.Connections;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Structures;
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Serialization
{
    public class RenraNexProjectConverter : JsonConverter<RenraNexProject>
    {
        public override RenraNexProject? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Null) return null;

            RenraNexProject project = new RenraNexProject();
            using (JsonDocument jdoc = JsonDocument.ParseValue(ref reader))
            {
                String name = jdoc.RootElement.GetProperty("Name").GetString();
                project.Name = name;

                // Files without LengthUnits load as Feet. A value that is present must match an
                // enum member name exactly, or Enum.Parse throws.
                if (jdoc.RootElement.TryGetProperty("LengthUnits", out var unitsElement))
                {
                    String lengthUnitsString = unitsElement.GetString();
                    project.LengthUnits = (LengthUnits)Enum.Parse(typeof(LengthUnits), lengthUnitsString);
                }
                else
                {
                    project.LengthUnits = LengthUnits.Feet;
                }

                double angularTolerance = jdoc.RootElement.GetProperty("AngularTolerance").GetDouble();
                project.AngularTolerance = angularTolerance;

                double distanceTolerance = jdoc.RootElement.GetProperty("DistanceTolerance").GetDouble();
                project.DistanceTolerance = distanceTolerance;

                var machineElement = jdoc.RootElement.GetProperty("Machines");
                // AssetTableConverter.Read takes a Utf8JsonReader rather than a JsonElement, so
                // the section is written back out as UTF-8 bytes and a new reader is created over
                // only that array.
                byte[] tempMachineArray = JsonSerializer.SerializeToUtf8Bytes(machineElement);
                Utf8JsonReader readerMachine = new Utf8JsonReader(tempMachineArray);
                // The converter is called directly rather than through options, so the table is
                // read the same way whatever converters options holds.
                AssetTable<IMachine> machines = new AssetTableConverter<IMachine>().Read(ref readerMachine, typeof(AssetTable<IMachine>), options);
                project.Machines = machines;

                var memberTypeElement = jdoc.RootElement.GetProperty("MemberTypes");
                byte[] tempTypeArray = JsonSerializer.SerializeToUtf8Bytes(memberTypeElement);
                Utf8JsonReader readerType = new Utf8JsonReader(tempTypeArray);
                AssetTable<IMemberType> memberTypes = new AssetTableConverter<IMemberType>().Read(ref readerType, typeof(AssetTable<IMemberType>), options);
                project.MemberTypes = memberTypes;

                var connectionTypeElement = jdoc.RootElement.GetProperty("ConnectionTypes");
                byte[] tempConnectionArray = JsonSerializer.SerializeToUtf8Bytes(connectionTypeElement);
                Utf8JsonReader readerConnection = new Utf8JsonReader(tempConnectionArray);
                AssetTable<IConnectionType> connectionTypes = new AssetTableConverter<IConnectionType>().Read(ref readerConnection, typeof(AssetTable<ConnectionType>), options);
                project.ConnectionTypes = connectionTypes;

                // recipes for regions
                try
                {
                    // Recipes may be absent. Any exception while reading them is swallowed and
                    // replaced by an empty table, so the rest of the project still loads.
                    if (jdoc.RootElement.TryGetProperty("Recipes", out var recipeElement))
                    {
                        byte[] tempRecipeArray = JsonSerializer.SerializeToUtf8Bytes(recipeElement);
                        Utf8JsonReader readerRecipe = new Utf8JsonReader(tempRecipeArray);
                        AssetTable<Recipe> recipes = new AssetTableConverter<Recipe>().Read(ref readerRecipe, typeof(AssetTable<Recipe>), options);
                        project.Recipes = recipes;
                    }
                }
                catch
                {
                    project.Recipes = new AssetTable<Recipe>();
                }

                // adding structures
                var structureElement = jdoc.RootElement.GetProperty("Structures");
                // Structures is required and must be an array. Each element is parsed again from
                // its raw text with options, so the converter options supply for Structure does
                // the reading.
                var structureEnum = structureElement.EnumerateArray(); // individual structures
                while (structureEnum.MoveNext())
                {
                    var structure = structureEnum.Current;
                    var deserializedStructure = JsonSerializer.Deserialize<Structure>(structure.GetRawText(), options);
                    project.Structures.Add(deserializedStructure);
                }
            }

            return project;
        }

        public override void Write(Utf8JsonWriter writer, RenraNexProject value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // RenraNexVersion is written but Read never looks at it.
            writer.WriteString("RenraNexVersion", value.RenraNexVersion.ToString());
            writer.WriteString("Name", value.Name);
            writer.WriteString("LengthUnits", value.LengthUnits.ToString());

            writer.WriteNumber("AngularTolerance", value.AngularTolerance);
            writer.WriteNumber("DistanceTolerance", value.DistanceTolerance);

            writer.WritePropertyName("Machines");
            // Tables are written with the same converter type Read uses for each section, keeping
            // the layout symmetric.
            new AssetTableConverter<IMachine>().Write(writer, value.Machines, options);

            writer.WritePropertyName("MemberTypes");
            new AssetTableConverter<IMemberType>().Write(writer, value.MemberTypes, options);

            writer.WritePropertyName("ConnectionTypes");
            new AssetTableConverter<IConnectionType>().Write(writer, value.ConnectionTypes, options);

            writer.WritePropertyName("Recipes");
            new AssetTableConverter<Recipe>().Write(writer, value.Recipes, options);

            // Structures goes last as an array, and each entry is serialized through options so it
            // uses the converter options carry for Structure.
            writer.WriteStartArray("Structures");
            foreach (var s in value.Structures)
                JsonSerializer.Serialize(writer, s, options);

            writer.WriteEndArray();

            writer.WriteEndObject();
        }
    }
}

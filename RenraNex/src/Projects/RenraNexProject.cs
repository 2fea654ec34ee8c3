/*
 * Holds one project's structures, four asset tables (machines, member types, connection types and
 * recipes), tolerances and length units, plus a static active project that other code reads. The
 * active project is built lazily from a template of library items, and replacing it raises
 * OnActiveProjectChanged. Assets enter through AddAsset, which finds the matching table by
 * reflection and converts units; SetLengthUnits rescales everything already held. Projects
 * round-trip through JSON, and CreateSubProject builds a smaller project from chosen members.
 */
using Microsoft.Extensions.DependencyInjection;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Connections;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Serialization;
using RenraNex.Structures;
using RenraNex.Structures.Utilities;
using STUDIO.Core.Geometry.Vectors;
using RenraNex.Regions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry.Space;

namespace RenraNex.Projects
{
    /// <summary>
    /// Serialization goes through RenraNexProjectConverter rather than the default property
    /// mapping.
    /// </summary>
    [Serializable]
    [JsonConverter(typeof(RenraNexProjectConverter))]
    public sealed class RenraNexProject : ILengthUnitAware
    {
        private static RenraNexProject _activeProject;
        public delegate void OnActiveProjectChangedEvent(object sender, RenraNexProject oldProject);


        /// <summary>
        /// Raised by the ActiveProject setter, with the new project as sender and the replaced
        /// project as argument.
        /// </summary>
        public static event OnActiveProjectChangedEvent OnActiveProjectChanged;

        /// <summary>
        /// Read from the executing assembly each time; it is not stored in the project.
        /// </summary>
        public Version RenraNexVersion => System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;


        public string Name { get; set; } = "RenraNexProject";

        public Table<Structure> Structures { get; set; } = new Table<Structure>();

        public AssetTable<IMachine> Machines { get; set; } = new AssetTable<IMachine>();

        public AssetTable<IMemberType> MemberTypes { get; set; } = new AssetTable<IMemberType>();

        public AssetTable<IConnectionType> ConnectionTypes { get; set; } = new AssetTable<IConnectionType>();

        public AssetTable<Recipe> Recipes { get; set; } = new AssetTable<Recipe>();

        /// <summary>
        /// AngularTolerance stays fixed when units change, while DistanceTolerance is multiplied by
        /// the conversion factor in SetLengthUnits.
        /// </summary>
        public double AngularTolerance { get; set; } = 0.01;

        public double DistanceTolerance { get; set; } = 0.01;

        public LengthUnits LengthUnits { get; set; }

        public static RenraNexProject ActiveProject
        {
            // The first read builds the template project from library items, so merely reading
            // ActiveProject can copy library assets.
            get
            {
                if (_activeProject == null)
                {
                    _activeProject = new RenraNexProject();
                    _activeProject = GetTemplatePropject();
                }
                return _activeProject;


            }
            // Assigning the same instance does nothing. Otherwise the field is updated first and
            // the event then fires, with its sender read back through the getter.
            set
            {
                if (_activeProject != value)
                {
                    var oldProject = _activeProject;
                    _activeProject = value;
                    OnActiveProjectChanged?.Invoke(ActiveProject, oldProject);
                }
            }
        }

        public RenraNexProject() { }

        /// <summary>
        /// Goes through the setter, so listeners receive the old project.
        /// </summary>
        public static void OpenNew()
        {
            ActiveProject = GetTemplatePropject();
        }

        /// <summary>
        /// True only when all five tables are empty.
        /// </summary>
        public bool IsEmpty => Structures.Count <= 0 && Machines.Count <= 0 && MemberTypes.Count <= 0 && ConnectionTypes.Count <= 0 && Recipes.Count <= 0;

        public void Clear()
        {
            // Ids are copied to a list first so that removal does not run over the live
            // enumeration of Structures.
            foreach (var structureId in Structures.Select(x => x.Id).ToList())
                Structures.Remove(structureId);
            // For AssetTables built with the parameterless constructor, as these initial ones are,
            // clearing also empties DefaultIds.
            Machines.Clear();
            MemberTypes.Clear();
            ConnectionTypes.Clear();
            Recipes.Clear();
        }

        /// <summary>
        /// Picks the first public property assignable to Table&lt;T&gt;. For example, T = IMachine
        /// matches Machines, because AssetTable&lt;IMachine&gt; derives from Table&lt;IMachine&gt;.
        /// Any exception is printed to the console and gives null.
        /// </summary>
        public Table<T> GetTable<T>() where T : IRenraNexAsset
        {
            try
            {
                var tableProp = GetType().GetProperties().Where(p => typeof(Table<T>).IsAssignableFrom(p.PropertyType)).FirstOrDefault();

                if (tableProp == null) return null;

                if (!(tableProp.GetValue(this) is Table<T> table)) return null;

                return table;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Template items are copies of the shared library's, so scaling them leaves the library and
        /// other projects as they are; ids missing there are skipped silently. Any exception gives
        /// an empty project.
        /// </summary>
        private static RenraNexProject GetTemplatePropject()
        {
            try
            {
                var project = new RenraNexProject();

                // AddAsset may rescale each copy to the project units, and for a member type it
                // also pulls in that type's machine.
                var memberTypes = new List<Guid>
                {
                    Guid.Parse("{fd7cb2ec-0ec2-43ae-bb46-eac4502432e5}"),
                    Guid.Parse("{b0d28148-b92c-4377-89ad-4bd822eb0400}"),
                    Guid.Parse("{2a149609-acaf-4f59-84cf-cdd87afd0656}")
                };
                foreach (var type in memberTypes)
                    if (TypeLibrary.Instance.MemberTypes.TryGet(type, out IMemberType MemberType))
                        project.AddAsset(JsonSerializer.Deserialize<IMemberType>(JsonSerializer.Serialize(MemberType)));

                // Default Ids are recorded even when the library lacked the item; GetDefaultItems
                // skips such Ids.
                project.MemberTypes.DefaultIds.Add(Guid.Parse("{fd7cb2ec-0ec2-43ae-bb46-eac4502432e5}"));
                var ConnectionTypes = new List<Guid>
                {
                    Guid.Parse("{cf7d7a7f-f068-4fbd-b66c-0e89eb361061}"),
                    Guid.Parse("{8f1823d5-b4ce-4fac-8da8-85d5ad048b5a}")
                };
                foreach (var type in ConnectionTypes)
                    if (TypeLibrary.Instance.ConnectionTypes.TryGet(type, out IConnectionType ConnectionType))
                        project.AddAsset(JsonSerializer.Deserialize<IConnectionType>(JsonSerializer.Serialize(ConnectionType)));


                project.ConnectionTypes.DefaultIds.Add(Guid.Parse("{cf7d7a7f-f068-4fbd-b66c-0e89eb361061}"));
                project.ConnectionTypes.DefaultIds.Add(Guid.Parse("{8f1823d5-b4ce-4fac-8da8-85d5ad048b5a}"));

                var Recipes = new List<Guid>
                {
                    Guid.Parse("{2a88eecf-718d-4362-87a4-e49761dfd3d3}"),
                    Guid.Parse("{e9516b61-ff96-4574-81ac-af9894d97a88}"),
                };
                // Recipes are added without any default Ids.
                foreach (var recipe in Recipes)
                    if (TypeLibrary.Instance.Recipes.TryGet(recipe, out Recipe recipeType))
                        project.AddAsset(JsonSerializer.Deserialize<Recipe>(JsonSerializer.Serialize(recipeType)));

                return project;
            }
            catch
            {
                return new RenraNexProject();
            }
        }

        /// <summary>
        /// Output goes through the type's JsonConverter; named literals let NaN and infinities be
        /// written as strings.
        /// </summary>
        public string ToJson()
        {
            JsonSerializerOptions options = new JsonSerializerOptions
            {
                WriteIndented = false
            };
            options.NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals;

            return JsonSerializer.Serialize(this, options);
        }

        /// <summary>
        /// Uses the same number handling as ToJson so that named floating-point literals read back.
        /// </summary>
        public static RenraNexProject FromJson(string json)
        {
            JsonSerializerOptions options = new JsonSerializerOptions
            {
                NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
            };

            return JsonSerializer.Deserialize<RenraNexProject>(json, options);
        }

        /// <summary>
        /// Sets the active project units to the specified units. Scales all machines and member types in the project to convert to the new units.
        /// </summary>
        /// <param name="newUnits"></param>
        public void SetLengthUnits(LengthUnits newUnits)
        {
            if (newUnits == LengthUnits)
                return; // no conversion needed

            // Every asset table is rescaled by this one factor from the old units. Structures are
            // scaled too, but get no units label.
            var factor = LengthUnitHelpers.GetConversionFactor(LengthUnits, newUnits);

            foreach (var machine in Machines)
            {
                machine.Scale(factor);
                machine.LengthUnits = newUnits;
            }
            foreach (var mType in MemberTypes)
            {
                mType.Scale(factor);
                mType.LengthUnits = newUnits;
            }
            foreach (var cType in ConnectionTypes)
            {
                cType.Scale(factor);
                cType.LengthUnits = newUnits;
            }
            foreach (var recipe in Recipes)
            {
                recipe.Scale(factor);
                recipe.LengthUnits = newUnits;
            }
            foreach (var structure in Structures)
            {
                structure.Scale(factor);
            }
            // With the default 0.01 and a factor f, the tolerance becomes 0.01 × f.
            DistanceTolerance *= factor;
            LengthUnits = newUnits;
        }

        /// <summary>
        /// Throws on null, or when no table fits T. An asset already in the table is left
        /// unchanged; otherwise the passed object itself is rescaled and relabelled before it is
        /// stored.
        /// </summary>
        public void AddAsset<T>(T asset) where T : IRenraNexAsset
        {
            if (asset == null)
                throw new ArgumentNullException(nameof(asset));

            var table = GetTable<T>();
            if (table == null)
                throw new InvalidOperationException($"No table found for asset type {typeof(T).Name}.");

            if (table.Contains(asset))
                return; // already added

            if (asset.LengthUnits != LengthUnits)
            {
                asset.Scale(LengthUnitHelpers.GetConversionFactor(asset.LengthUnits, LengthUnits));
                asset.LengthUnits = LengthUnits; 
            }

            table.Add(asset);
            // Adding a member type also pulls in a copy of its machine from the library, converted
            // to project units, when the project lacks it.
            if (asset is IMemberType mType)
                if (mType.MachineId != Guid.Empty && !Machines.Contains(mType.MachineId))
                {
                    // The library machine is copied by a JSON round trip and added only if the
                    // copy is not null and not already present.
                    var machine = JsonSerializer.Deserialize<IMachine>(JsonSerializer.Serialize(TypeLibrary.Instance.Machines.Get(mType.MachineId)));
                    if (machine != null && !Machines.Contains(machine))
                    {
                        if (machine.LengthUnits != LengthUnits)
                        {
                            machine.Scale(LengthUnitHelpers.GetConversionFactor(machine.LengthUnits, LengthUnits));
                            machine.LengthUnits = LengthUnits;
                        }
                        Machines.Add(machine);
                    }
                   
                }

        }

        /// <summary>
        /// Members are grouped by StructureId, and each group's structure is duplicated before
        /// extraction, so this project's structures stay unchanged. With no members, only the name,
        /// tolerances and units are copied.
        /// </summary>
        public RenraNexProject CreateSubProject(IEnumerable<Member> members)
        {
            var memberGroups = members.GroupBy(m => m.StructureId);
            if (!members.Any())
                return new RenraNexProject()
                {
                    Name = this.Name,
                    DistanceTolerance = this.DistanceTolerance,
                    AngularTolerance = this.AngularTolerance,
                    LengthUnits = this.LengthUnits,
                };

            var project = new RenraNexProject()
            {
                Name = this.Name,
                DistanceTolerance = this.DistanceTolerance,
                AngularTolerance = this.AngularTolerance,
                LengthUnits = this.LengthUnits,
            };

            foreach (var memberGroup in memberGroups)
            {
                var duplicateStructure = Structures[memberGroup.Key].Duplicate();
                StructureHelpers.ExtractMembers(duplicateStructure, memberGroup.Select(m => m.Id), out Structure extractedStructure);
                project.Structures.Add(extractedStructure);
            }


            // The asset tables are rebuilt from what the extracted structures reference. Recipes
            // are not carried over, and the new tables start with no default Ids.
            var memberTypes = project.Structures.SelectMany(s => s.MemberTypes).Distinct();
            var machines = memberTypes.Where(mt => mt.Machine != null).Select(mt => mt.Machine);
            var connectionTypes = project.Structures.SelectMany(s => s.ConnectionTypes).Distinct();

            project.Machines = new AssetTable<IMachine>(machines);
            project.MemberTypes = new AssetTable<IMemberType>(memberTypes);
            project.ConnectionTypes = new AssetTable<IConnectionType>(connectionTypes);

            return project;
        }
    }
}

/*
 * Loads, merges and saves projects stored as JSON in .stud files. LoadProject checks the path,
 * reads the file and deserializes a RenraNexProject, wrapping any failure in an IOException.
 * ImportProject copies a loaded project's machines, types and regenerated structures into the
 * active project. Both save methods run the file name through SanitizeFileName, add the .stud
 * extension when it is missing, create the directory if needed and write project.ToJson(). They
 * differ only in where the name comes from: SaveProject uses the project name, SaveProjectAs the
 * given path.
 */
using STUDIO.Core.Geometry.Units;
using RenraNex.Connections;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Structures;
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenraNex.Serialization
{
    public static class RenraNexIO
    {
        public static RenraNexProject LoadProject(string filePath)
        {
            if (filePath == null) throw new ArgumentNullException(nameof(filePath));
            if (!File.Exists(filePath)) throw new FileNotFoundException("Unable to find the requested file.", filePath);
            // The extension check ignores case, so "Plan.STUD" is accepted, while "plan.json"
            // throws before anything is read.
            if (!string.Equals(Path.GetExtension(filePath), ".stud", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentOutOfRangeException(nameof(filePath), "File is not a .stud file.");

            try
            {
                var json = File.ReadAllText(filePath);
                // This option lets floating-point values such as the tolerances appear as the
                // quoted literals NaN, Infinity or -Infinity.
                JsonSerializerOptions options = new JsonSerializerOptions() { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
                var project = JsonSerializer.Deserialize<RenraNexProject>(json, options);
                return project ?? throw new IOException("Deserialized project was null.");
            }
            catch (Exception ex)
            {
                // Every exception is rewrapped with the file path, including the IOException for a
                // null result just above. Callers therefore see a single IOException whose
                // InnerException holds the cause.
                throw new IOException($"Unable to parse file '{filePath}'", ex);
            }
        }

        public static void ImportProject(RenraNexProject project)
        {
            // copy over machines, member types, and connection types
            foreach (IMachine machine in project.Machines)
                RenraNexProject.ActiveProject.Machines.Add(machine);
            foreach (IMemberType memberType in project.MemberTypes)
                RenraNexProject.ActiveProject.MemberTypes.Add(memberType);
            foreach (IConnectionType connectionType in project.ConnectionTypes)
                RenraNexProject.ActiveProject.ConnectionTypes.Add(connectionType);

            foreach (Structure structure in project.Structures)
            {
                structure.Regenerate();
                RenraNexProject.ActiveProject.Structures.Add(structure);
            }
        }

        public static void SaveProject(RenraNexProject project, string saveDirectory)
        {
            if (project == null) throw new ArgumentNullException(nameof(project));
            if (string.IsNullOrWhiteSpace(saveDirectory)) throw new ArgumentNullException(nameof(saveDirectory));

            EnsureDirectoryExists(saveDirectory);

            var safeBase = SanitizeFileName(project.Name);
            // Example: a project named "Bridge" saves as "Bridge.stud", while "Bridge.STUD" is
            // kept as it is because the check ignores case.
            var fileName = safeBase.EndsWith(".stud", StringComparison.OrdinalIgnoreCase) ? safeBase : safeBase + ".stud";

            var outputPath = Path.Combine(saveDirectory, fileName);
            var json = project.ToJson();

            try
            {
                File.WriteAllText(outputPath, json);
            }
            catch (IOException ex)
            {
                // Only IOException is rewrapped; other write failures, such as
                // UnauthorizedAccessException, reach the caller unchanged.
                throw new IOException("Unable to save file.", ex);
            }
        }

        public static void SaveProjectAs(RenraNexProject project, string filePath)
        {
            if (project == null) throw new ArgumentNullException(nameof(project));
            if (string.IsNullOrWhiteSpace(filePath)) throw new ArgumentNullException(nameof(filePath));

            var dir = Path.GetDirectoryName(filePath);
            // A bare file name such as "plan.stud" has an empty directory part and is rejected
            // rather than saved to the current directory.
            if (string.IsNullOrEmpty(dir)) throw new ArgumentException("File path must include a directory.", nameof(filePath));

            EnsureDirectoryExists(dir);

            var requestedFile = Path.GetFileName(filePath);
            var safeFileName = SanitizeFileName(requestedFile);
            // Any other extension is kept and .stud is appended, so "plan.json" becomes
            // "plan.json.stud".
            if (!safeFileName.EndsWith(".stud", StringComparison.OrdinalIgnoreCase))
                safeFileName += ".stud";

            var outputPath = Path.Combine(dir, safeFileName);

            try
            {
                File.WriteAllText(outputPath, project.ToJson());
            }
            catch (IOException ex)
            {
                throw new IOException("Unable to save file.", ex);
            }
        }

        private static void EnsureDirectoryExists(string directoryPath)
        {
            if (!Directory.Exists(directoryPath))
                Directory.CreateDirectory(directoryPath);
        }

        /// <summary>
        /// Replaces each character the platform forbids in file names with an underscore, then
        /// trims the result; a null or blank name becomes "untitled". Example: on Windows "A:B"
        /// becomes "A_B", and " Deck " becomes "Deck".
        /// </summary>
        private static string SanitizeFileName(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return "untitled";
            var invalid = Path.GetInvalidFileNameChars();
            var sb = new StringBuilder(name.Length);
            foreach (var c in name)
                sb.Append(Array.IndexOf(invalid, c) < 0 ? c : '_');
            var sanitized = sb.ToString().Trim();
            return string.IsNullOrEmpty(sanitized) ? "untitled" : sanitized;
        }
    }
}

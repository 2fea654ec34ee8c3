using STUDIO.Core.Export;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Assemblies;

namespace RenraNex.IO.Export
{
    /// <summary>
    /// A class allowing access to the data export mechanism.
    /// </summary>
    public class AssemblyExport
    {
        #region Fields

        /// <summary>
        /// The directory to which the export will occur.
        /// </summary>
        private string _exportDirectory;

        /// <summary>
        /// Gets the list of assemblies which are being exported.
        /// </summary>
        public IEnumerable<IAssembly> Assemblies { get; private set; }

        /// <summary>
        /// Gets or sets the list of exportable data based on member operations.
        /// </summary>
        public List<IExportableData> ExportableData { get; set; } = new List<IExportableData>();

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new member exportable with the given member and directory information.
        /// </summary>
        /// <param name="assembly">Assemblies to be exported.</param>
        public AssemblyExport(IAssembly assembly, string directoryPath) : this(new[] { assembly }, directoryPath)
        {
        }

        /// <summary>
        /// The export data is built here, once. Changes to the assemblies made later are not picked
        /// up until a new instance is created.
        /// </summary>
        public AssemblyExport(IEnumerable<IAssembly> assemblies, string directoryPath)
        {
            Assemblies = assemblies;
            _exportDirectory = directoryPath;
            // Because this runs in the constructor, ExportableData is filled in even if Export is
            // never called.
            CreateExportData();
        }

        #endregion

        #region Data Creation

        /// <summary>
        /// Goes through the members of the assemblies and creates a list of exportable data.
        /// </summary>
        /// <remarks>Uses the settings provided by the user to determine the file name and other information used when saving the data from the first overload of this function.</remarks>
        private void CreateExportData()
        {
            // Clear the exportable data
            ExportableData.Clear();

            // Cycle through all of the assemblies to export
            foreach (IAssembly assembly in Assemblies)
            {
                // Get the members from the assembly, grouped by member type
                IEnumerable<IGrouping<RenraNex.Members.IMemberType, RenraNex.Members.Member>> memberGroups = assembly.GetMembers()
                    .GroupBy(m => m.MemberType);

                // Cycle through each member type group we found matching
                foreach (IGrouping<RenraNex.Members.IMemberType, RenraNex.Members.Member> group in memberGroups)
                {
                    // Default to using the assembly name for the filename
                    string filename = assembly.Name;

                    // If this isn't a structure, prepend the parent's name to make the file easier to find
                    if (assembly is Structures.Structure == false)
                        filename = assembly.Parent.Name + "_" + filename;

                    // If no machine was given, skip this group of members
                    if (group.Key?.Machine == null)
                        continue;

                    // Get back the data to be exported from the machine
                    IExportableData exportData = group.Key.Machine.CreateExportData(_exportDirectory, filename, group);

                    // Add the export data to our list of data to export
                    ExportableData.Add(exportData);
                }
            }
        }

        #endregion

        #region Export

        /// <summary>
        /// Each item writes into the directory that was given when the object was built.
        /// </summary>
        public void Export()
        {
            foreach (IExportableData data in ExportableData)
            {
                data.Export(_exportDirectory);
            }
        }

        #endregion

    }
}

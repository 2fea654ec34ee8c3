/*
 * Acts as the Rhino plug-in entry point, loading at startup, creating the shared RhinoViewModel
 * and registering the RenraNex panel. It also stores the active RenraNex project inside .3dm
 * files. On save, WriteDocument writes a chunk version followed by a dictionary holding the
 * project JSON and the control-mode service's serialized state. When only selected objects are
 * saved, CreateSelectedMembersProjectSubset builds a reduced project. On open, ReadDocument reads
 * this layout back, falling back to a bare string. It hands the project to the control-mode
 * service as an import command and restores the service's state.
 */
using Eto.Forms;
using STUDIO.Auth;
using STUDIO.Auth.Cognito;
using RenraNex.Commands;
using RenraNex.Projects;
using RenraNex.UI.ViewModels;
using RenraNex.UI.Views;
using Rhino;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.UI;
using Rhino.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexRhino
{
    public class RenraNexRhinoPlugIn : PlugIn
    {
        /// <summary>
        /// Assigned in the constructor when Rhino instantiates the plug-in.
        /// </summary>
        public static RenraNexRhinoPlugIn Instance { get; private set; }

        /// <summary>
        /// Static and shared: assigned in OnLoad and read by the panel's constructor and event
        /// handlers.
        /// </summary>
        public static global::RenraNexRhino.UI.RhinoViewModel RhinoViewModel { get; set; }

        public override PlugInLoadTime LoadTime
        {
            // Makes OnLoad, and with it the view model's document event subscriptions, run when
            // Rhino starts rather than on first use.
            get { return PlugInLoadTime.AtStartup; }
        }

        /// <summary>
        /// Its Major and Minor parts are written as the chunk version in WriteDocument.
        /// </summary>
        public System.Version RenraNexRhinoVersion => System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

        public RenraNexRhinoPlugIn()
        {
            Instance = this;
        }

        protected override LoadReturnCode OnLoad(ref string errorMessage)
        {
            var activeAccount = STUDIOAuthenticationManager.Instance.IsAuthenticated();
            // Must exist before the panel is registered, because the panel's constructor reads it.
            RhinoViewModel = new global::RenraNexRhino.UI.RhinoViewModel();

            var panelType = typeof(RenraNexRhinoView);
            Panels.RegisterPanel(this, panelType, "RenraNex", EmbeddedResources.Resources.RenraNex_Red);

            return base.OnLoad(ref errorMessage);
        }

        protected override bool ShouldCallWriteDocument(FileWriteOptions options)
        {
            // When there is no active project or it is empty, Rhino is told not to call
            // WriteDocument, so no RenraNex data is saved.
            return RenraNexProject.ActiveProject != null && !RenraNexProject.ActiveProject.IsEmpty;
        }

        protected override void WriteDocument(RhinoDoc doc, BinaryArchiveWriter archive, FileWriteOptions options)
        {
            string sfProjectJson = string.Empty;
            // The control-mode state is serialized the same way whether or not only selected
            // objects are written.
            string modeServiceState = RhinoViewModel.ControlModeService.SerializeState();

            if (options.WriteSelectedObjectsOnly)
            {
                sfProjectJson = CreateSelectedMembersProjectSubset(doc).ToJson();
            }
            else
            {
                sfProjectJson = RenraNexProject.ActiveProject.ToJson();
            }

            // Chunk version first, then the dictionary; ReadDocument reads them back in the same
            // order.
            archive.Write3dmChunkVersion(RenraNexRhinoVersion.Major, RenraNexRhinoVersion.Minor);
            // The keys "Project" and "ModeServiceState" must match the lookups in ReadDocument.
            var memberDictionary = new ArchivableDictionary(1, "MemberData");
            memberDictionary.Set("Project", sfProjectJson);
            memberDictionary.Set("ModeServiceState", modeServiceState);
            archive.WriteDictionary(memberDictionary);
        }

        protected override void ReadDocument(RhinoDoc doc, BinaryArchiveReader archive, FileReadOptions options)
        {
            // Data is only loaded when a file is opened; imports and merges ignore it.
            if (options.OpenMode)
            {
                string sfProjectJson = string.Empty;
                string modeServiceState = string.Empty;
                // Saved so the catch block can rewind to the start of this plug-in's data.
                ulong startPosition = archive.CurrentPosition;
                try
                {
                    archive.Read3dmChunkVersion(out var major, out var minor);
                    var dict = archive.ReadDictionary();

                    sfProjectJson = dict["Project"].ToString();
                    modeServiceState = dict["ModeServiceState"].ToString();
                }
                catch
                {
                    // If reading the version, the dictionary or either key fails, rewind, clear
                    // the error flag and read the data as a single project JSON string;
                    // modeServiceState then stays empty and no state is restored.
                    archive.SeekFromStart(startPosition);
                    archive.ReadErrorOccured = false;

                    sfProjectJson = archive.ReadString();
                }

                // An empty JSON string, or a project that deserializes as empty, is not imported.
                if (!string.IsNullOrEmpty(sfProjectJson))
                {
                    var sfProject = RenraNexProject.FromJson(sfProjectJson);
                    if (!sfProject.IsEmpty)
                    {
                        // The project is not made active here; it is queued as an ImportProject
                        // command on the control-mode service.
                        RhinoViewModel.ControlModeService.RegisterExplicitCommand(new RenraNex.Commands.Project.ImportProject(sfProject));
                    }
                }

                if (!string.IsNullOrEmpty(modeServiceState))
                {
                    RhinoViewModel.ControlModeService.DeserializeState(modeServiceState);
                }
            }
        }

        /// <summary>
        /// Walks every structure: a selected structure contributes all its member ids, otherwise
        /// only its individually selected members count. Structures with nothing selected are left
        /// out. Example: structure A selected gives all of A's ids; B with m1, m2, m3 where only m2
        /// is selected gives [m2].
        /// </summary>
        RenraNexProject CreateSelectedMembersProjectSubset(RhinoDoc doc)
        {
            RenraNexProject original = RhinoViewModel.ActiveProject;

            Dictionary<RenraNex.Structures.Structure, List<Guid>> structureMembersList = new Dictionary<RenraNex.Structures.Structure, List<Guid>>();

            foreach (var structure in original.Structures)
            {
                if (RhinoViewModel.ControlModeService.TryGetSFObjectState(structure, out RenraNex.UI.ViewModels.Services.ControlModes.ControlState state) && state != null && state.Selected)
                {
                    if (state.Selected)
                    {
                        structureMembersList.Add(structure, structure.MemberIds);
                    }
                }
                else
                {
                    var selectedMembers = new List<Guid>();
                    foreach (var member in structure.Members)
                    {
                        if (RhinoViewModel.ControlModeService.TryGetSFObjectState(member, out RenraNex.UI.ViewModels.Services.ControlModes.ControlState mstate) && mstate != null && mstate.Selected)
                        {
                            selectedMembers.Add(member.Id);
                        }
                    }

                    if (selectedMembers.Any())
                    {
                        structureMembersList.Add(structure, selectedMembers);
                    }
                }
            }

            if (!structureMembersList.Any())
            {
                // With nothing selected, the result keeps only name, tolerances and units, with no
                // structures, types or machines.
                return new RenraNexProject() { Name = original.Name, DistanceTolerance = original.DistanceTolerance, AngularTolerance = original.AngularTolerance, LengthUnits = original.LengthUnits };
            }

            // A non-empty subset also carries over the original's connection types, member types
            // and machines.
            RenraNexProject subset = new RenraNexProject() { Name = original.Name, DistanceTolerance = original.DistanceTolerance, AngularTolerance = original.AngularTolerance, LengthUnits = original.LengthUnits, ConnectionTypes = original.ConnectionTypes, MemberTypes = original.MemberTypes, Machines = original.Machines };

            foreach (var kvp in structureMembersList)
            {
                // ExtractMembers is given a duplicate of the structure rather than the one held by
                // the active project.
                RenraNex.Structures.Utilities.StructureHelpers.ExtractMembers(kvp.Key.Duplicate(), kvp.Value, out RenraNex.Structures.Structure extractedStructure);
                subset.Structures.Add(extractedStructure);
            }

            return subset;
        }
    }
}

/*
 * Rhino plug-in, loaded at startup, that sets up the shared view model and services, registers a
 * docking panel and opens it once Rhino has finished initializing, and keeps the active project
 * and control-mode state in the .3dm file. On save, WriteDocument writes a versioned chunk holding
 * a dictionary with the project JSON, either the whole project or a subset of the selection, plus
 * the serialized control-mode state. When a file is opened, ReadDocument reads this back, falls
 * back to a single string for archives without that layout, queues an import command and restores
 * the state. The static RhinoViewModel must be set in OnLoad before any write, read or subset call
 * uses it.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Microsoft.Extensions.DependencyInjection;

using Rhino;
using Rhino.Collections;
using Rhino.FileIO;
using Rhino.PlugIns;
using Rhino.UI;

using RenraNex.Commands.Project;
using RenraNex.Projects;
using RenraNex.Rhino.Core;
using RenraNex.Rhino.EmbeddedResources;
using RenraNex.Rhino.UI;
using RenraNex.Services;
using RenraNex.Structures;
using RenraNex.Structures.Utilities;
using RenraNex.UI.ViewModels.Services.ControlModes;

namespace RenraNex.Rhino
{
    public class RenraNexRhinoPlugIn : PlugIn
    {
        public static RenraNexRhinoPlugIn Instance { get; private set; }

        public override PlugInLoadTime LoadTime => PlugInLoadTime.AtStartup;

        public Version RenraNexRhinoVersion => Assembly.GetExecutingAssembly().GetName().Version;

        public static RhinoViewModel RhinoViewModel { get; set; }

        public RenraNexRhinoPlugIn()
        {
            // Stored statically so other code can reach the loaded plug-in object through
            // Instance.
            Instance = this;
        }

        protected override LoadReturnCode OnLoad(ref string errorMessage)
        {
            var task = STUDIO.Auth.Cognito.STUDIOAuthenticationManager.Instance.IsAuthenticated();
            // Created before the panel is registered, because WriteDocument, ReadDocument and
            // CreateSelectedMembersProjectSubset all reach it through this static property.
            RhinoViewModel = new RhinoViewModel();
            RenraNexServices.Register(s => s.AddRenraNexCore())
                    .Build();

            var panelType = typeof(RenraNexRhinoView);
            Panels.RegisterPanel(this, panelType, "RenraNex", Resources.RenraNex_Red);
            // The panel is opened later, in OnRhinoInitialized, after Rhino has finished starting
            // up.
            RhinoApp.Initialized += OnRhinoInitialized;
            return base.OnLoad(ref errorMessage);
        }

        private void OnRhinoInitialized(object? sender, EventArgs e)
        {
            // The handler unsubscribes itself, so the panel-opening logic runs at most once.
            RhinoApp.Initialized -= OnRhinoInitialized;
            var panelType = typeof(RenraNexRhinoView).GUID;
            if (!Panels.IsPanelVisible(panelType, true))
            {
                Panels.OpenPanel(panelType, true);
            }
        }

        /// <summary>
        /// Without an active, non-empty project nothing is written, and the file gets no chunk from
        /// this plug-in.
        /// </summary>
        protected override bool ShouldCallWriteDocument(FileWriteOptions options) =>
            RenraNexProject.ActiveProject != null && !RenraNexProject.ActiveProject.IsEmpty;

        protected override void WriteDocument(RhinoDoc? doc, BinaryArchiveWriter? archive, FileWriteOptions options)
        {
            string serializedProject = string.Empty;
            string serializedState = RhinoViewModel.ControlModeService.SerializeState();
            // Set for selection-only saves: only the selected structures or members are
            // serialized.
            if (options.WriteSelectedObjectsOnly)
            {
                serializedProject = CreateSelectedMembersProjectSubset(doc).ToJson();
            }
            else
            {
                serializedProject = RenraNexProject.ActiveProject.ToJson();
            }
 
            // Major and minor come from this assembly's version; ReadDocument reads the version
            // and discards it.
            archive.Write3dmChunkVersion(RenraNexRhinoVersion.Major, RenraNexRhinoVersion.Minor);
            // The keys "Project" and "ModeServiceState" must match the ones ReadDocument looks up.
            var mainDict = new ArchivableDictionary(1, "MemberData");
            mainDict.Set("Project", serializedProject);
            mainDict.Set("ModeServiceState", serializedState);
            archive.WriteDictionary(mainDict);
        }

        protected override void ReadDocument(RhinoDoc? doc, BinaryArchiveReader? archive, FileReadOptions options)
        {
            // Data is restored only when a file is being opened; other read modes ignore the
            // chunk.
            if (options.OpenMode)
            {
                string serializedProject = string.Empty;
                string serializedState = string.Empty;
                // Saved so the catch block can rewind the archive if the chunk-and-dictionary read
                // fails.
                ulong startPosition = archive.CurrentPosition;
                try
                {
                    archive.Read3dmChunkVersion(out _, out _);
                    ArchivableDictionary dict = archive.ReadDictionary();
                    serializedProject = dict["Project"].ToString();
                    serializedState = dict["ModeServiceState"].ToString();
                }
                catch
                {
                    // Rewinds and clears the error flag so the same bytes can be read again as one
                    // project string; no state is recovered in this path.
                    archive.SeekFromStart(startPosition);
                    archive.ReadErrorOccured = false;

                    serializedProject = archive.ReadString();
                }

                if (!string.IsNullOrEmpty(serializedProject))
                {
                    RenraNexProject project = RenraNexProject.FromJson(serializedProject);

                    if (project.IsEmpty == false)
                    {
                        // The project is queued as an ImportProject command instead of being
                        // assigned directly; empty projects are skipped.
                        RhinoViewModel.ControlModeService.RegisterExplicitCommand(new ImportProject(project));
                    }
                }

                if (!string.IsNullOrEmpty(serializedState))
                {
                    // State is restored even when the project was empty or missing.
                    RhinoViewModel.ControlModeService.DeserializeState(serializedState);
                }
            }
        }

        private RenraNexProject CreateSelectedMembersProjectSubset(RhinoDoc? doc)
        {
            var activeProj = RhinoViewModel.ActiveProject;
            var selectedStructureMemberIdsMap = new Dictionary<Structure, List<Guid>>();

            foreach (var structure in activeProj.Structures)
            {
                // When a structure has a state entry, it is included whole only if it is selected,
                // and its members are not checked. Without an entry, each member's own selection
                // counts: members A, B and C with only B selected map to [B.Id].
                if (RhinoViewModel.ControlModeService.TryGetSFObjectState(structure, out ControlState structureState) && structureState is not null)
                {
                    if (structureState.Selected)
                    {
                        selectedStructureMemberIdsMap.Add(structure, structure.MemberIds);
                    }
                }
                else
                {
                    var selectedMemberIds = new List<Guid>();
                    foreach (var mem in structure.Members)
                    {
                        if (RhinoViewModel.ControlModeService.TryGetSFObjectState(mem, out ControlState memberState) &&
                            memberState is not null && memberState.Selected)
                        {
                            selectedMemberIds.Add(mem.Id);
                        }
                    }

                    if (selectedMemberIds.Any())
                    {
                        selectedStructureMemberIdsMap.Add(structure, selectedMemberIds);
                    }
                }
            }

            if (!selectedStructureMemberIdsMap.Any())
            {
                // With nothing selected, the result keeps only the name, tolerances and units,
                // with no structures, types or machines.
                return new RenraNexProject
                {
                    Name = activeProj.Name,
                    DistanceTolerance = activeProj.DistanceTolerance,
                    AngularTolerance = activeProj.AngularTolerance,
                    LengthUnits = activeProj.LengthUnits
                };
            }

            var subsetProj = new RenraNexProject
            {
                Name = activeProj.Name,
                DistanceTolerance = activeProj.DistanceTolerance,
                AngularTolerance = activeProj.AngularTolerance,
                LengthUnits = activeProj.LengthUnits,
                ConnectionTypes = activeProj.ConnectionTypes,
                MemberTypes = activeProj.MemberTypes,
                Machines = activeProj.Machines
            };
            foreach (var kvp in selectedStructureMemberIdsMap)
            {
                // Extraction runs on a duplicate of the structure, using the chosen member ids,
                // and the resulting subset structure is added to the new project.
                StructureHelpers.ExtractMembers(kvp.Key.Duplicate(), kvp.Value, out Structure structureSubset);
                subsetProj.Structures.Add(structureSubset);
            }
            return subsetProj;
        }
    }
}

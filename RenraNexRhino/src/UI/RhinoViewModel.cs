/*
 * Keeps the active RenraNex project in step with the active Rhino document. The constructor hooks
 * document lifecycle events. A new document opens a fresh project, and opening (but not merging) a
 * file or changing document properties calls MatchRhinoDoc. That call copies units, name and
 * tolerances into the project and the shared geometry settings. Closing a document clears the
 * selection and opens a new project. CreateControlService builds the control-mode service from
 * member and connection modes plus a Rhino event manager, and once Rhino has initialized the
 * RenraNex panel is opened if hidden.
 */
using Eto.Drawing;
using RenraNex.Commands;
using RenraNex.Commands.Connectivity;
using RenraNex.Events;
using RenraNex.Geometry;
using RenraNexRhino.UI.Services.ControlModes;
using RenraNexRhino.UI.Services.ControlModes.MemberMode;
using RenraNexRhino.UI.Services.ControlModes.ConnectionMode;
using RenraNex.IO;
using RenraNex.Members;
using RenraNex.Members.Factories;
using RenraNex.Projects;
using RenraNex.UI.Commands;
using RenraNex.UI.Events;
using RenraNex.UI.Helpers;
using RenraNex.UI.ViewModels;
using RenraNex.UI.ViewModels.Services;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNex.UI.Views;
using RenraNex.Utilities;
using RenraNex.Utility;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Runtime;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DocumentEventArgs = Rhino.DocumentEventArgs;
using DocumentOpenEventArgs = Rhino.DocumentOpenEventArgs;
using RhinoObjectEventArgs = Rhino.DocObjects.RhinoObjectEventArgs;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexRhino.UI
{
    public class RhinoViewModel : 
        PlatformViewModelBase<RhinoDoc, RhinoObject, Guid>
    {
        /// <summary>
        /// Evaluated on every access, so it follows whichever document is currently active.
        /// </summary>
        public override RhinoDoc PlatformContext => RhinoDoc.ActiveDoc;


        public RhinoViewModel() : base()
        {
            CommandManager.OnCommandExecuted += CommandManager_OnCommandExecuted_Rhino;
            RhinoDoc.DocumentPropertiesChanged += RhinoDoc_DocumentPropertiesChanged;
            RhinoDoc.NewDocument += RhinoDoc_NewDocument;
            RhinoDoc.EndOpenDocument += RhinoDoc_EndOpenDocument;
            RhinoDoc.CloseDocument += RhinoDoc_CloseDocument;

            RhinoApp.Initialized += RhinoApp_Initialized;

            PropertyChanged += RhinoViewModel_PropertyChanged;
        }

        protected override IControlModeService<RhinoDoc, Rhino.DocObjects.RhinoObject, Guid> CreateControlService()
        {
            // The service is given the member and connection control modes, and a Rhino-specific
            // selector that chooses between them.
            var modeService = new ControlModeService<RhinoDoc, Rhino.DocObjects.RhinoObject, Guid>(
                new List<IControlMode<RhinoDoc, Rhino.DocObjects.RhinoObject, Guid>>() { new MemberControlMode(), new ConnectionControlMode() },
                new RhinoControlModeSelector());
            // The manager receives the ActiveProject current when the service is created, and the
            // service is tied to the active document.
            var manager = new RhinoControlModeEventManager(this);
            manager.SetActiveProject(ActiveProject);
            modeService.SetEventManager(manager, PlatformContext);

            return modeService;
        }

        /// <summary>
        /// Only dim styles whose name starts with the "RenraNexDisplay::" prefix are rescaled;
        /// others are left alone.
        /// </summary>
        private void UpdateRenraNexDisplayStyles(RhinoDoc rhinoDoc, double scaleFactor)
        {
            foreach (var dimstyle in rhinoDoc.DimStyles.Where(s => s.Name != null && s.Name.StartsWith("RenraNexDisplay::")))
            {
                // The factor is the one MatchRhinoDoc derives when the document's units differ
                // from the project's.
                dimstyle.ScaleLengthValues(scaleFactor);
            }
        }

        private void MatchRhinoDoc(RhinoDoc rhinoDoc)
        {
            if (rhinoDoc.ModelUnitSystem.ToStudioUnits() != RenraNexProject.ActiveProject.LengthUnits)
            {
                // The factor must be taken before SetLengthUnits, because it reads the project's
                // old units.
                var scaleFactor = STUDIO.Core.Geometry.Units.LengthUnitHelpers.GetConversionFactor(ActiveProject.LengthUnits, rhinoDoc.ModelUnitSystem.ToStudioUnits());
                ActiveProject.SetLengthUnits(rhinoDoc.ModelUnitSystem.ToStudioUnits());

                UpdateRenraNexDisplayStyles(rhinoDoc, scaleFactor);

                ResetAllMemberObjectDisplay();
            }

            // A null document name, as for an unsaved document, never overwrites the project name.
            if (rhinoDoc.Name != RenraNexProject.ActiveProject.Name && rhinoDoc.Name != null)
            {
                ActiveProject.Name = rhinoDoc.Name;
            }

            // Distance tolerance is kept in both the project and the global geometry settings.
            if (rhinoDoc.ModelAbsoluteTolerance != ActiveProject.DistanceTolerance)
            {
                ActiveProject.DistanceTolerance = rhinoDoc.ModelAbsoluteTolerance;
                STUDIO.Core.Geometry.Settings.ActiveSettings.AbsoluteTolerance = rhinoDoc.ModelAbsoluteTolerance;
            }

            // Angular tolerance is compared with and stored only in the global settings, not the
            // project.
            if (rhinoDoc.ModelAngleToleranceRadians != STUDIO.Core.Geometry.Settings.ActiveSettings.AngularTolerance)
            {
                STUDIO.Core.Geometry.Settings.ActiveSettings.AngularTolerance = rhinoDoc.ModelAngleToleranceRadians;
            }
        }

        private void RhinoDoc_DocumentPropertiesChanged(object sender, DocumentEventArgs e)
        {
            MatchRhinoDoc(e.Document);
        }

        protected void RhinoViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Changes to Authenticated or UserSettings both trigger a display reset.
                case nameof(Authenticated):
                    ResetAllMemberObjectDisplay();
                    break;
                case nameof(UserSettings):
                    ResetAllMemberObjectDisplay();
                    break;
            }
        }

        private void ResetAllMemberObjectDisplay()
        {
            // With no active document there is nothing to enumerate or redraw.
            if (RhinoDoc.ActiveDoc == null)
            {
                return;
            }

            // Hidden, locked and normal objects are all enumerated.
            ObjectEnumeratorSettings settings = new ObjectEnumeratorSettings();
            settings.HiddenObjects = true;
            settings.LockedObjects = true;
            settings.NormalObjects = true;

            foreach (RhinoObject o in RhinoDoc.ActiveDoc.Objects.GetObjectList(settings))
            {

            }

            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void RhinoDoc_NewDocument(object sender, DocumentEventArgs e)
        {
            // A fresh project is opened, then mirrored into the ActiveProject property, and then
            // matched so it takes the new document's units and tolerances.
            RenraNexProject.OpenNew();
            ActiveProject = RenraNexProject.ActiveProject;
            MatchRhinoDoc(e.Document);
        }

        private void RhinoApp_Initialized(object sender, EventArgs e)
        {
            // Uses the Guid attribute declared on the panel class.
            Guid panelId = typeof(RenraNexRhinoView).GUID;
            if (!Rhino.UI.Panels.IsPanelVisible(panelId, true))
            {
                Rhino.UI.Panels.OpenPanel(panelId, true);
            }
        }

        private void RhinoDoc_EndOpenDocument(object sender, DocumentOpenEventArgs e)
        {
            // A merge brings objects into the current document, so the project's settings are left
            // unchanged.
            if (!e.Merge)
            {
                MatchRhinoDoc(e.Document);
            }
        }

        private void RhinoDoc_CloseDocument(object sender, DocumentEventArgs e)
        {
            // The selection is cleared before the new project replaces the old one, so nothing
            // remains selected from the closed document.
            SelectedObject = null;
            RenraNexProject.OpenNew();
        }

        public override void SelectControls(IEnumerable<Guid> controlsIds)
        {
            // Selects the Rhino objects with these ids in the active document.
            RhinoDoc.ActiveDoc.Objects.Select(controlsIds);
        }

        private void CommandManager_OnCommandExecuted_Rhino(object sender, CommandExecutedEventArgs e)
        {
        }


    }
}

/*
 * A Rhino-specific view model that keeps the active RenraNex project in step with the Rhino
 * document and builds the control-mode service for member and connection objects. The constructor
 * subscribes to static Rhino document events and to the command manager. When a document is
 * created, the project is replaced and then matched to the document. When a document is opened
 * without merging, or its properties change, units, name and tolerances are copied into the
 * project and global settings. When a document closes, the selection is cleared and a fresh
 * project is opened. Changes to Authenticated or UserSettings trigger a redraw of the active
 * document's views.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Timekeeping.Clock;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Commands;
using RenraNex.Projects;
using RenraNex.Rhino.UI.Services.ControlModes;
using RenraNex.Rhino.UI.Services.ControlModes.ConnectionMode;
using RenraNex.Rhino.UI.Services.ControlModes.MemberMode;
using RenraNex.UI.ViewModels;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RenraNex.Rhino.UI
{
    public class RhinoViewModel : PlatformViewModelBase<RhinoDoc, RhinoObject, Guid>
    {
        /// <summary>
        /// Read on every access, so it follows whichever document is active and can be null when
        /// none is.
        /// </summary>
        public override RhinoDoc PlatformContext => RhinoDoc.ActiveDoc;

        public RhinoViewModel()
        {
            // These static events hold a reference to this instance while they stay subscribed.
            CommandManager.OnCommandExecuted += CommandManager_OnCommandExecuted_Rhino;
            RhinoDoc.DocumentPropertiesChanged += RhinoDoc_DocumentPropertiesChanged;
            RhinoDoc.NewDocument += RhinoDoc_NewDocument;
            RhinoDoc.EndOpenDocument += RhinoDoc_EndOpenDocument;
            RhinoDoc.CloseDocument += RhinoDoc_CloseDocument;

            this.PropertyChanged += RhinoViewModel_PropertyChanged;
        }

        protected override IControlModeService<RhinoDoc, RhinoObject, Guid> CreateControlService()
        {
            var modeService = new ControlModeService<RhinoDoc, RhinoObject, Guid>(
                new List<IControlMode<RhinoDoc, RhinoObject, Guid>>
                {
                    new MemberControlMode(),
                    new ConnectionControlMode()
                },
                new RhinoControlModeSelector());

            // The event manager is given the active project before the mode service receives it
            // together with the current document.
            var eventManager = new RhinoControlModeEventManager(this);

            eventManager.SetActiveProject(ActiveProject);
            modeService.SetEventManager(eventManager, PlatformContext);

            return modeService;
        }

        private void UpdateRenraNexDisplayStyles(RhinoDoc rhinoDoc, double scaleFactor)
        {
            // Only dimension styles whose name starts with "RenraNexDisplay::" are rescaled; a
            // null name is skipped so StartsWith is never called on null.
            var sfDimStyles = rhinoDoc.DimStyles.Where(s => s.Name != null && s.Name.StartsWith("RenraNexDisplay::"));

            foreach (var dimStyle in sfDimStyles)
            {
                // Scales the length values of the style by the same factor used to convert project
                // units.
                dimStyle.ScaleLengthValues(scaleFactor);
            }
        }

        private void MatchRhinoDoc(RhinoDoc rhinoDoc)
        {
            // Units are compared against RenraNexProject.ActiveProject while the rest of the
            // method writes to the view model's ActiveProject, so the two are expected to be the
            // same project.
            if (rhinoDoc.ModelUnitSystem.ToStudioUnits() != RenraNexProject.ActiveProject.LengthUnits)
            {
                // The factor is computed before SetLengthUnits because it reads the project's
                // current units, which that call overwrites.
                var factor = LengthUnitHelpers.GetConversionFactor(ActiveProject.LengthUnits, rhinoDoc.ModelUnitSystem.ToStudioUnits());
                ActiveProject.SetLengthUnits(rhinoDoc.ModelUnitSystem.ToStudioUnits());
                UpdateRenraNexDisplayStyles(rhinoDoc, factor);
                // After a unit change, display styles are rescaled and the views are redrawn.
                ResetAllMemberObjectDisplay();
            }

            // The name is copied only when the document has one and it differs from the project's.
            if (rhinoDoc.Name != RenraNexProject.ActiveProject.Name && rhinoDoc.Name != null)
            {
                ActiveProject.Name = rhinoDoc.Name;
            }

            if (rhinoDoc.ModelAbsoluteTolerance != ActiveProject.DistanceTolerance)
            {
                //Rhino tolerance set
                ActiveProject.DistanceTolerance = rhinoDoc.ModelAbsoluteTolerance;
                // The absolute tolerance is mirrored into both the project and the global
                // settings.
                Settings.ActiveSettings.AbsoluteTolerance = rhinoDoc.ModelAbsoluteTolerance;
            }

            // The angular tolerance is kept only in global settings, and it is in radians.
            if (rhinoDoc.ModelAngleToleranceRadians != Settings.ActiveSettings.AngularTolerance)
            {
                Settings.ActiveSettings.AngularTolerance = rhinoDoc.ModelAngleToleranceRadians;
            }
        }

        private void RhinoDoc_DocumentPropertiesChanged(object sender, DocumentEventArgs e)
        {
            MatchRhinoDoc(e.Document);
        }

        protected void RhinoViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Both property names fall through to the same redraw.
                case nameof(Authenticated):
                case nameof(UserSettings):
                    ResetAllMemberObjectDisplay();
                    break;
            }
        }

        private void ResetAllMemberObjectDisplay()
        {
            // With no active document there is nothing to redraw.
            if (RhinoDoc.ActiveDoc == null) return;
            // Hidden, locked and normal objects are all included in the enumeration.
            var objectSettings = new ObjectEnumeratorSettings()
            {
                HiddenObjects = true,
                LockedObjects = true,
                NormalObjects = true,
            };

            var allObjects = RhinoDoc.ActiveDoc.Objects.GetObjectList(objectSettings);
            foreach (var obj in allObjects)
            {
            }

            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void RhinoDoc_NewDocument(object sender, DocumentEventArgs e)
        {
            // A fresh project is opened before it is assigned and matched, so the comparisons in
            // MatchRhinoDoc run against the new project.
            RenraNexProject.OpenNew();

            ActiveProject = RenraNexProject.ActiveProject;
            MatchRhinoDoc(e.Document);
        }

        private void RhinoDoc_EndOpenDocument(object sender, DocumentOpenEventArgs e)
        {
            // A merge imports into the current document, so the project settings are left
            // untouched.
            if (!e.Merge)
            {
                MatchRhinoDoc(e.Document);
            }
        }

        private void RhinoDoc_CloseDocument(object sender, DocumentEventArgs e)
        {
            // The selection is cleared before the project is replaced.
            SelectedObject = null;
            RenraNexProject.OpenNew();
        }

        public override void SelectControls(IEnumerable<Guid> controlsIds)
        {
            RhinoDoc.ActiveDoc.Objects.Select(controlsIds);
        }

        #region CommandManager handlers
        private void CommandManager_OnCommandExecuted_Rhino(object sender, CommandExecutedEventArgs e)
        {
        }

        #endregion
    }
}

/*
 * Gives certificates a viewing entry point by delegating to a privately owned CertificateEditor in
 * View mode, and also declares GridBandViewModel, a bindable description of one grid band with its
 * nested bands and columns. The viewer builds its editor once in the constructor from the same
 * service set, so every GetViewer call goes through that one instance.
 */
namespace Dalritor.Toir.Controls.CertificateEditor
{
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.EntityFilter;
    using Dalritor.Core.DataStruct.EntityCollections;
    using Dalritor.Core.DataStruct.Editors;
    using Dalritor.Core.DataStruct.Services;
    using Dalritor.Core.Security;
    using Dalritor.Toir.Entities.Commands;
    using Dalritor.Toir.Entities.Controllers;
    using Dalritor.Toir.Entities.Controllers.SelectStandartCertificate;
    using Dalritor.Toir.Entities.FlexibleResource;
    using Dalritor.Toir.Entities.Log;
    using Dalritor.Wpf.Controls.Controls;
    using Dalritor.Wpf.Controls.Core;
    using Dalritor.Wpf.Controls.DataStruct.Commands;
    using Dalritor.Wpf.Controls.DataStruct.Interfaces;
    using Dalritor.Wpf.Controls.EditorForm;
    using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
    using Dalritor.Wpf.Controls;
    using Dalritor.Core.DataStruct.Activities.Validation;
    
    using static Dalritor.Toir.Controls.Properties.Resources;
    using Dalritor.Core.Collections;

    using DevExpress.Xpf.Ribbon;
    using Dalritor.Core.DataStruct.Exceptions;
    using Dalritor.Core.Components;
    using System.Collections.Generic;

    [DisplayName("Просмотр справки")]
    public class CertificateViewer : IRuntimeViewer
    {
        /// <summary>
        /// Created in the constructor and used for every GetViewer call.
        /// </summary>
        private readonly CertificateEditor _editor;

        public CertificateViewer(
            IUIApplicationService uiApplicationService, 
            ISecurityService securityService, 
            IModelLogService modelLogService,
            IGuiAircraftCommands guiAircraftCommands, 
            IDataStructService dataStructService, 
            IEntityManager entityManager, 
            IExpressionEvaluator expressionEvaluator,
            ICertificateEditorController certificateEditorController,
            IFlightController flightController,
            IExpressionParsing expressionParsing,
            IEntityCommandFactory entityCommandFactory,
            IEditorFormFactory editorFormWpfFactory,
            IEntityRepositoryFactory entityRepositoryFactory, 
            IUIEntityManager uiEntityManager, 
            IWpfContextMenuService wpfContextMenuService,
            ISelectStandartCertificateController selectStandartCertificateController,
            IExpressionConverter expressionConverter,
            IExpressionValidator expressionValidator)
        {
            // Arguments follow the editor constructor's order. That order differs from this
            // constructor's own order for the selection controller, so a reordering here must
            // follow the editor's signature.
            _editor = new CertificateEditor(
                    uiApplicationService,
                    securityService,
                    modelLogService,
                    guiAircraftCommands,
                    dataStructService,
                    entityManager,
                    expressionEvaluator,
                    certificateEditorController,
                    flightController,
                    selectStandartCertificateController,
                    expressionParsing,
                    entityCommandFactory,
                    editorFormWpfFactory,
                    entityRepositoryFactory,
                    uiEntityManager,
                    wpfContextMenuService,
                    expressionConverter,
                    expressionValidator
                    );
        }

        /// <summary>
        /// Same rule as CertificateEditor.CanEdit: true when the type, or any type from
        /// GetBaseTypesAndSelf(true), is named "Spravka"; null gives false.
        /// </summary>
        public bool CanView(EntityType context)
        {
            if (context is null)
                return false;
            var types = context.GetBaseTypesAndSelf(true);
            return types.Any(type => type.Name == "Spravka");
        }

        /// <summary>
        /// Unsaved certificates (no UID) get no viewer. Other entities open in View mode, which
        /// logs ViewCertificate, and the reported log action is discarded. A non-Spravka entity
        /// becomes null and yields null.
        /// </summary>
        public UIElement GetViewer(IEntity entity)
        {
            if (entity is Spravka spravka && spravka.UID == null)
                return null;
            return _editor.GetEditor(entity as Spravka, CertificateEditorMode.View, out var log) as UIElement;
        }

        public string Name => nameof(CertificateViewer);
    }

    /// <summary>
    /// Only Visible and VisibleIndex go through SetPropertyValue; changes to the other properties
    /// raise no change notification.
    /// </summary>
    public class GridBandViewModel : ViewModelBase
    {
        public int BandId { get; set; }
        public string Header { get; set; }
        private bool _visible;
        public bool Visible { get => _visible; set => SetPropertyValue(ref _visible, value, nameof(Visible)); }

        private int _visibleIndex;
        public int VisibleIndex { get => _visibleIndex; set => SetPropertyValue(ref _visibleIndex, value, nameof(VisibleIndex)); }
        public double Width { get; set; }
        public int VisibleIndexBackup { get; private set; }
        /// <summary>
        /// Saves the current VisibleIndex for RestoreVisibleIndex. Before the first call the saved
        /// value is 0.
        /// </summary>
        public void BackupVisibleIndex()
        {
            VisibleIndexBackup = VisibleIndex;
        }
        /// <summary>
        /// Assigns through the VisibleIndex setter, so the restored value passes through
        /// SetPropertyValue like any other change.
        /// </summary>
        public void RestoreVisibleIndex()
        {
            VisibleIndex = VisibleIndexBackup;
        }
        public bool? AllowResizing { get; set; }
        /// <summary>
        /// Child bands and columns of this band; nothing here initializes them, so both may be
        /// null.
        /// </summary>
        public List<GridBandViewModel> Bands { get; set; }
        public List<GridColumnViewModel> Columns { get; set; }
    }
}

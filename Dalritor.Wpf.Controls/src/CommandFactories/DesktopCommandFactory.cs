/*
 * Shows desktops on tabs and builds the commands that create a desktop or make one the default.
 * ShowDesktop opens a placeholder tab for a null entity. For a real desktop it builds an editor
 * control through the editor form factory, shows it on a tab keyed by the desktop's control id,
 * and rebuilds it when the entity's form value changes. The add command runs CreateNewDesktop,
 * which edits a new desktop in a dialog, asks for tags before saving, and can close the
 * placeholder tab and show the result. The make-default command marks the desktop as default, asks
 * for tags, and saves only when tag selection succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Dalritor.Common.Resource;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Desktop;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.Properties;
using Dalritor.Wpf.Controls.TagsSelector;

namespace Dalritor.Wpf.Controls.CommandFactories
{
    // Core.X in this file means the core's namespaces, not Dalritor.Wpf.Controls.Core.
    using Core = Dalritor.Core;

    public class DesktopCommandFactory : IDesktopCommandFactory
    {
        private readonly IEntityManager _entityManager;
        private readonly IEditorFormFactory _editorFormFactory;
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISecurityService _securityService;
        private readonly IDataStructService _dataStructService;

        public DesktopCommandFactory(IEntityManager entityManager, IEditorFormFactory editorFormFactory, ISysUserRepository sysUserRepository, 
            IUIApplicationService uiApplicationService, IEntityCommandFactory entityCommandFactory, ISecurityService securityService, IDataStructService dataStructService)
        {
            _entityManager = entityManager;
            _editorFormFactory = editorFormFactory;
            _sysUserRepository = sysUserRepository;
            _uiApplicationService = uiApplicationService;
            _securityService = securityService;
            _dataStructService = dataStructService;
            // The property is set once here; CreateNewDesktop uses it to run the edit dialog for a
            // new desktop.
            EntityCommandFactory = entityCommandFactory;
        }

        public IEntityCommandFactory EntityCommandFactory { get; }
        
        /// <summary>
        /// Each desktop maps to one control id, so a second call for an already shown desktop only
        /// activates its tab instead of opening a duplicate.
        /// </summary>
        public void ShowDesktop(DesktopEntity entity)
        {
            // A null entity opens a placeholder tab; its view model gets this factory, so the
            // placeholder can reach the same commands.
            if (entity == null)
            {
                var desktop = new BlankDesktop();
                desktop.DataContext = new BlankDesktopViewModel(this);

                _uiApplicationService.ShowControlOnTab(
                    ControlHelper.GetBlankDesktopControlId(),
                    desktop,
                    Dalritor.Wpf.Controls.Properties.Resources.AppCommand_Desktop,
                    true,
                    ImageResourceHelper.GetImage("Image/new_dalritor/HomePageSettings_16.png"),
                    true);

                return;
            }

            var controlId = ControlHelper.GetDesktopControlId(entity);
            if (!_uiApplicationService.IsControlShowed(controlId))
            {
                // For a desktop presented as "Main", the caption is "Main (" plus the
                // ShowDesktopCommand_Caption text plus ")".
                var caption = entity.GetPresentationString()
                              + " (" + Resources.ShowDesktopCommand_Caption + ")";

                var icon = entity.IconImageSource;

                var desktopForm = entity.Form;
                Guid formGuid;
                // A form value that parses as a Guid counts as no form, so the editor falls back
                // to DesktopEntity.EmptyForm.
                if (Guid.TryParse(desktopForm, out formGuid))
                {
                    desktopForm = null;
                }
                // The value is kept after that normalisation so the EntityChanged handler compares
                // like with like.
                var oldFormValue = desktopForm;

                var editControl = new EntityEditControl();
                var form = !string.IsNullOrEmpty(desktopForm)
                    ? desktopForm
                    : DesktopEntity.EmptyForm;
                var layoutControl = _editorFormFactory.GetEditorForm(entity, editControl, false, form);
                // The cast relies on the layout control returned by GetEditorForm having a
                // LayoutControlViewModel as its DataContext.
                var viewModel = (LayoutControlViewModel)layoutControl.DataContext;
                var editViewModel = _editorFormFactory.GetEditorViewModel(entity, controlId, caption, null, viewModel, FormDataType.Desktop, false, false);
                // The handler re-reads the entity's form, normalised the same way as above, and
                // compares it with oldFormValue to detect a later form change on the entity.
                viewModel.EntityChanged += (sender, e) =>
                {
                    var newFormValue = entity.Form;
                    Guid newFormGuid;
                    if (Guid.TryParse(newFormValue, out newFormGuid))
                    {
                        newFormValue = null;
                    }
                    if (newFormValue != oldFormValue)
                    {
                        // The tab is closed before the recursive call so that call's
                        // IsControlShowed check is expected to take the build branch with the new
                        // form, not just activate the old tab.
                        _uiApplicationService.CloseControl(controlId);
                        ShowDesktop(entity);
                    }
                };
                editControl.DataContext = editViewModel;

                // Sets the attached Grid.Row value to 1, the second row, which takes effect when
                // the layout sits in a Grid.
                layoutControl.SetValue(System.Windows.Controls.Grid.RowProperty, 1);
                editControl.LayoutContainer.Children.Add(layoutControl);

                _uiApplicationService.ShowControlOnTab(
                    controlId,
                    editControl,
                    caption,
                    true,
                    icon,
                    true);
                return;
            }

            // уже показан, делать активным
            _uiApplicationService.ActivateControl(controlId);
        }

        public bool CanAddDesktop()
        {
            // Checks run in order and stop at the first failure: authentication, then the
            // homepage-editor SetCustom right, then the add-data check of the model's "Desktop"
            // entity type.
            if (!_securityService.IsAuthenticated())
                return false;
            if (!_securityService.IsSecurityAllowed(SecurityObject.HomepagesEditorSO, Core.Security.SecurityRightTypes.SetCustom))
                return false;
            return _dataStructService.GetModel().GetEntityType("Desktop").CanAddData(_securityService);
        }

        /// <summary>
        /// The two flags are captured in the command's closure and passed to CreateNewDesktop each
        /// time the command runs.
        /// </summary>
        public DelegateCommand GetAddCommand(bool showImmediately = true, bool closeBlankDesktop = true)
        {
            var icon16 = ImageResourceHelper.GetImage("Image/new_dalritor/add_new_item_16.png", "Dalritor.Common.Resource");
            var icon32 = ImageResourceHelper.GetImage("Image/new_dalritor/add_new_item_32.png", "Dalritor.Common.Resource");
            return new DelegateCommand("add_desktop", () => 
                        CreateNewDesktop(showImmediately, closeBlankDesktop),
                    icon16, 
                    icon32,
                    Resources.AppCommand_AddDesktop);
        }

        public DelegateCommand GetMakeDefaultCommand(DesktopEntity desktop)
        {
            var icon16 = ImageResourceHelper.GetImage("Image/new_dalritor/accept_16.png", "Dalritor.Common.Resource");
            var icon32 = ImageResourceHelper.GetImage("Image/new_dalritor/accept_32.png", "Dalritor.Common.Resource");
            // The refresh flags ask for the command to be refreshed when it is ready and when a
            // database record is edited.
            return new DelegateCommand("make_default_desktop", () =>
                    MakeDesktopDefault(desktop),
                    icon16,
                    icon32,
                    Resources.MakeDesktopDefaultCommand_Caption, 
                    null, 
                    null,
                    CommandRefreshEnum.WhenReady | CommandRefreshEnum.WhenEditDbRecord);
        }

        /// <summary>
        /// The new desktop belongs to the current user and is flagged as default before the dialog
        /// opens. The edit saves and validates, and SetTags runs as OnBeforeSave, so tags are
        /// chosen before the save. If the edit does not succeed, nothing else happens and the
        /// placeholder tab stays open.
        /// </summary>
        private void CreateNewDesktop(bool showImmediately = true, bool closeBlankDesktop = true)
        {
            var newDesktop = _entityManager.CreateEntity<DesktopEntity>();
            newDesktop.User = _sysUserRepository.GetCurrentUser();
            newDesktop.IsDefault = true;

            var context = new EntityEditCommandContext
            {
                Entity = newDesktop,
                NeedSave = true,
                NeedValidate = true,
                LogRecentAction = false,
                ShowDialog = true,
                OnBeforeSave = () => SetTags(newDesktop),
            };

            var editSucessfully = EntityCommandFactory.EntityEdit(context);
            if (!editSucessfully)
                return;

            if (closeBlankDesktop)
            {
                _uiApplicationService.CloseControl(ControlHelper.GetBlankDesktopControlId());
            }

            if (showImmediately)
            {
                ShowDesktop(newDesktop);
            }
        }

        /// <summary>
        /// Asks the user for tags from the desktop's model. When the selector reports failure, it
        /// returns false and the desktop's tags are left unchanged.
        /// </summary>
        private bool SetTags(DesktopEntity desktop)
        {
            IModel model = desktop.EntityType.GetModel();
            List<string> tags;
            var sucessfully = TagsSelectorViewModel.SelectTags(_uiApplicationService, model, out tags);
            if (!sucessfully)
                return false;

            desktop.SetTags(tags);
            return true;
        }

        private void MakeDesktopDefault(DesktopEntity desktop)
        {
            // IsDefault is set before tags are chosen, so if selection fails the method returns
            // without saving, but the in-memory entity keeps IsDefault true.
            desktop.IsDefault = true;
            if (!SetTags(desktop))
            {
                return;
            }

            _entityManager.SaveEntity(desktop);
        }
    }
}

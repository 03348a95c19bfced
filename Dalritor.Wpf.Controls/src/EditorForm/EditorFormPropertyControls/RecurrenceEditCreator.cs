/*
 * Supplies the editor-form control for properties whose entity type is named Recurrence: a
 * read-only DevExpress ButtonEdit whose default button opens a modal recurrence form. The button
 * handler edits the RecurrenceEntity held by the bound EntityViewModel in place and validates it
 * with the expression services from the constructor. It shows the dialog again until an OK passes
 * validation or the user cancels. After an accepted OK it refreshes the ButtonEdit from its
 * binding so the displayed text follows the changed entity.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Xpf.Editors;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.CustomEditors.RecurrenceEditor;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using System.Windows;
using System.Windows.Data;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    /// <summary>
    /// EditorFormControlCreator for the RecurrenceEdit.
    /// </summary>
    internal class RecurrenceEditCreator : EditorFormControlCreator
    {
        #region Instance Fields

        /// <summary>
        /// The UI service shows the dialog and message boxes in the button handler, the app command
        /// service is passed to that dialog, and the remaining four go to EntityHelper.Validate.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IAppCommandService _appCommandService;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of RecurrenceEditCreator.
        /// </summary>
        /// <param name="uiApplicationService"></param>
        /// <param name="expressionEvaluator"></param>
        /// <param name="expressionParsing"></param>
        /// <param name="appCommandService"></param>
        /// <param name="expressionValidator"></param>
        /// <param name="expressionConverter"></param>
        public RecurrenceEditCreator(IUIApplicationService uiApplicationService,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IAppCommandService appCommandService,
            IExpressionConverter expressionConverter,
            IExpressionValidator expressionValidator)
        {
            _uiApplicationService = uiApplicationService;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _appCommandService = appCommandService;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Задать значение свойства для отображения в контроле.
        /// </summary>
        /// <param name="editor">Контрол.</param>
        /// <param name="value">Значение свойства.</param>
        public override void SetValue(FrameworkElement editor, object value)
        {
            (editor as BaseEdit).EditValue = value;
        }

        /// <summary>
        /// Вернуть значение из контрола.
        /// </summary>
        /// <param name="editor"></param>
        /// <returns></returns>
        public override object GetValue(FrameworkElement editor)
        {
            return (editor as BaseEdit).EditValue;
        }

        /// <summary>
        /// Задать контрол для отображения.
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            // IsReadOnly blocks typing, so the recurrence can only change through the dialog
            // opened by the default button; each created control gets its own handler
            // subscription.
            var buttonEdit = new ButtonEdit { AllowDefaultButton = true, IsReadOnly = true };
            buttonEdit.DefaultButtonClick += BEdit_DefaultButtonClick;
            return buttonEdit;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Получить имя контрола.
        /// </summary>
        public override string Name
        {
            get { return "RecurrenceEdit"; }
        }

        /// <summary>
        /// Проверить, что контрол может использоваться для данного свойства.
        /// </summary>
        /// <param name="property">Свойство.</param>
        /// <returns></returns>
        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }

        /// <summary>
        /// Проверить, что контрол может использоваться для данного типа.
        /// </summary>
        /// <param name="entityType">Тип.</param>
        /// <returns></returns>
        public override bool CanUseForType(EntityType entityType)
        {
            // Matching is by exact type name only, so any entity type named Recurrence selects
            // this creator.
            return entityType.Name == "Recurrence";
        }

        #endregion

        #region Event Handling

        private void BEdit_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            var buttonEdit = sender as ButtonEdit;
            // Only an EditValue that is an EntityViewModel wrapping a RecurrenceEntity opens the
            // form; a null, a value of another type or a non-recurrence entity makes the click do
            // nothing.
            var recurrence = (buttonEdit?.EditValue as EntityViewModel)?.Entity as RecurrenceEntity;
            if (recurrence == null)
                return;

            // The form edits a view model built from the entity, and the same form instance and
            // view model are shown on every pass of the loop below.
            var viewModel = new RecurrenceEditorFormViewModel(recurrence);
            var recurrenceEditorForm = new RecurrenceEditorForm {DataContext = viewModel};
            // A second view model keeps the entity's values as they were, to put back after a
            // failed OK.
            var originalValues = new RecurrenceEditorFormViewModel(recurrence);

            // closeForm becomes true only after a valid OK, and isCanceled on any other result;
            // the dialog repeats while both are false.
            var closeForm = false;
            var isCanceled = false;
            while (!(closeForm || isCanceled))
            {
                // The caption joins the localized edit-command text and the entity type's display
                // name with a space.
                var result = _uiApplicationService.ShowDialog(recurrenceEditorForm,
                    string.Format("{0} {1}", Resources.BaseActions_EditCommandText, recurrence.EntityType.DisplayName),
                    ButtonsType.OkCancel, appCommandService: _appCommandService);
                switch (result)
                {
                    case DalritorDialogResult.OK:
                        // The form's values are written into the entity first because Validate is
                        // given the entity itself, not the form.
                        viewModel.FlushChanges();
                        // The lists and builder are rebuilt on each OK. With one Validate call,
                        // each list holds at most one entry, formatted as the entity's text, a
                        // colon and the rule description.
                        var errorMessages = new List<string>();
                        var warningMessages = new List<string>();
                        var mess = new StringBuilder();
                        var brokenRuleArgs = new BrokenRuleArgs();
                        EntityHelper.Validate(recurrence, _expressionEvaluator, _expressionParsing,
                            _expressionConverter, _expressionValidator, brokenRuleArgs);
                        // An error outranks a warning: when both flags are set, only the error
                        // message is kept.
                        if (brokenRuleArgs.IsError)
                        {
                            errorMessages.Add(string.Format("{0}: {1}", recurrence, brokenRuleArgs.Description));
                        }
                        else if (brokenRuleArgs.IsWarning)
                        {
                            warningMessages.Add(string.Format("{0}: {1}", recurrence, brokenRuleArgs.Description));
                        }
                        if (errorMessages.Any())
                        {
                            foreach (var str in errorMessages)
                            {
                                mess.AppendLine(str);
                            }

                            // Only the message is shown here; closeForm stays false, so the loop
                            // shows the dialog again for correction, and the entity gets its
                            // original values back until an OK passes validation.
                            _uiApplicationService.ShowMessage(mess.ToString(),
                                "Ошибка валидации", ButtonsType.Ok, IconType.Error);
                            originalValues.FlushChanges();
                        }
                        else
                        {
                            // Warnings are shown but do not block acceptance; the form still
                            // closes.
                            if (warningMessages.Any())
                            {
                                foreach (var str in warningMessages)
                                {
                                    mess.AppendLine(str);
                                }

                                _uiApplicationService.ShowMessage(mess.ToString(),
                                    "Предупреждение", ButtonsType.Ok, IconType.Warning);
                            }
                            closeForm = true;
                            // The entity changed in place while EditValue still refers to the same
                            // object, so the binding is told to re-read its source and refresh the
                            // button's text; a missing binding is skipped.
                            var bindingExpression = BindingOperations.GetBindingExpressionBase(buttonEdit, BaseEdit.EditValueProperty);
                            bindingExpression?.UpdateTarget();
                        }

                        break;
                    // Cancel or closing the window ends the loop; changes flushed on an earlier
                    // failed OK were already rolled back.
                    default:
                        isCanceled = true;
                        break;
                }
            }
        }
        #endregion
    }
}

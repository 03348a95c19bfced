/*
 * Code-behind for a notification rules editor page that turns editor button clicks into dialogs on
 * the view model and writes the accepted result back into the DevExpress editor that owns the
 * button. Each handler first finds that editor with BaseEdit.GetOwnerEdit and returns quietly if
 * none is found. Saving, change tracking and ending edits are passed on to the view model taken
 * from DataContext, so the handlers expect DataContext to hold that view model. Custom sorting of
 * the data type column and cron checking of the scheduler cell are handled here as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Quartz;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Editors.ChildTypesListEditor;
using Dalritor.Wpf.Controls.TypeEditors;
using System.Windows;
using DevExpress.Xpf.PropertyGrid;
using Dalritor.Common.Resource;
using Dalritor.Wpf.Controls.ExpressionToPropertyMap;

namespace Dalritor.Notifications.Controls.NotificationRulesEditor
{
    public partial class NotificationRulesEditor : BaseEntityTypeEditorPage
    {
        #region Constructors

        public NotificationRulesEditor()
        {
            InitializeComponent();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Cast with as, so this is null whenever DataContext is not a
        /// NotificationRulesEditorViewModel.
        /// </summary>
        public NotificationRulesEditorViewModel ViewModel => DataContext as NotificationRulesEditorViewModel;

        #endregion

        #region Events 

        private void BodyExpression_OnEditButtonClick(object sender, RoutedEventArgs e)
        {
            Expression_OnButtonClick(e, Properties.Resources.NotificationRule_BodyExpression_DisplayName);
        }

        private void SubjectExpression_OnEditButtonClick(object sender, RoutedEventArgs e)
        {
            Expression_OnButtonClick(e, Properties.Resources.NotificationRule_SubjectExpression_DisplayName);
        }

        /// <summary>
        /// Shared by the body and subject buttons, which differ only in the caption passed through.
        /// The model's String entity type is passed as the expected type.
        /// </summary>
        private void Expression_OnButtonClick(RoutedEventArgs e, string caption)
        {
            // OriginalSource is the element actually clicked, and GetOwnerEdit climbs from it to
            // the editor that owns it.
            var edit = BaseEdit.GetOwnerEdit((DependencyObject) e.OriginalSource);
            if (edit == null)
            {
                return;
            }

            // A non-string current value reaches the dialog as null. The editor changes only when
            // the dialog returns true, so a cancel keeps the old text.
            if (ViewModel.ShowExpressionEditor(edit.EditValue as string, out var result,
                                               ViewModel.Type.Model.GetEntityType("String"), caption))
            {
                edit.EditValue = result;
            }
        }

        #endregion

        #region Base overrides

        private void Filter_OnDefaultButtonClick(object sender, RoutedEventArgs e)
        {
            var edit = BaseEdit.GetOwnerEdit((DependencyObject) e.OriginalSource);
            if (edit == null)
            {
                return;
            }

            if (ViewModel.ShowFilterEditor(edit.EditValue as string, out var query,
                                           Properties.Resources.NotificationRule_ConditionExpression_DisplayName))
            {
                edit.EditValue = query;
            }
        }

        public override bool SaveChanges(out IEnumerable<Dalritor.Core.DataStruct.ValidationModelResult> errors,
                                         IEnumerable<string> tags, DateTime now)
        {
            return ViewModel.SaveChanges(out errors, tags, now);
        }

        /// <summary>
        /// Change tracking lives in the view model, not in the page.
        /// </summary>
        public override bool HasChanges => ViewModel.HasChanges;

        /// <summary>
        /// Does nothing; saving goes through ViewModel.SaveChanges instead.
        /// </summary>
        public override void UpdateModel()
        {
        }

        public override void EndEdit()
        {
            // The view model ends its edit first, then the base page runs its own EndEdit.
            ViewModel.EndEdit();
            base.EndEdit();
        }

        public override DevExpress.Xpf.Ribbon.RibbonPage GetRibbonPage()
        {
            // Taken from this control's resource dictionary, so every call returns the same ribbon
            // page. It is given the page's DataContext so its bindings reach the view model.
            var page = (DevExpress.Xpf.Ribbon.RibbonPage) Resources["NotificationRulesRibbonPage"];
            page.DataContext = DataContext;
            return page;
        }

        #endregion

        private void AddressExpression_OnDefaultButtonClick(object sender, RoutedEventArgs e)
        {
            var edit = BaseEdit.GetOwnerEdit((DependencyObject) e.OriginalSource);
            if (edit == null)
            {
                return;
            }

            if (ViewModel.ShowAddressExpressionEditor(edit.EditValue as string, out var query))
            {
                edit.EditValue = query;
            }
        }

        private void ChildTypes_Click(object sender, RoutedEventArgs e)
        {
            // this fix deferred editor opening after rendering if none row was selected when child types button was pressed
            Application.Current.Dispatcher.BeginInvoke((Action) (() =>
            {
                // Inside the deferred call, sender is used to find the editor rather than
                // OriginalSource.
                var edit = BaseEdit.GetOwnerEdit((DependencyObject) sender);
                if (edit == null)
                {
                    return;
                }

                var childTypesListEditorFormViewModel = new ChildTypesListEditorFormViewModel
                {
                    RootType = ViewModel.Type
                };

                var childTypesListEditorForm = new ChildTypesListEditorForm
                {
                    DataContext = childTypesListEditorFormViewModel
                };

                // The initial value is an empty array when ChildTypes is null or empty, otherwise
                // the types parsed from that string against the model. The callback turns the
                // chosen types back into a string for the editor.
                ViewModel.EditValue<IEnumerable<EntityType>>(childTypesListEditorForm, childTypesListEditorFormViewModel,
                                    () => string.IsNullOrEmpty(ViewModel.SelectedObject.ChildTypes)
                                        ? new EntityType[0]
                                        : ChildTypesListTypeConverter.GetEntityTypes(ViewModel.SelectedObject.ChildTypes,
                                                                                     ViewModel.Type.GetModel())
                                                                     .ToArray(),
                                    v => { edit.EditValue = ChildTypesListTypeConverter.ToString(v.ToArray()); });
            }));
        }

        private void SchedulerInfo_CancelClick(object sender, RoutedEventArgs e)
        {
            var edit = BaseEdit.GetOwnerEdit((DependencyObject) sender);
            if (edit == null)
            {
                return;
            }

            // An empty string clears the schedule, and the cell validation below lets empty values
            // pass.
            edit.EditValue = "";
        }

        private void SchedulerInfo_Click(object sender, RoutedEventArgs e)
        {
            var edit = BaseEdit.GetOwnerEdit((DependencyObject) sender);
            if (edit == null)
            {
                return;
            }

            // The current cron text is not passed in, so the dialog does not start from it.
            if (ViewModel.ShowCronExpressionEditor(out var expression))
            {
                edit.EditValue = expression;
            }
        }

        private void ExpressionToPropertyMapViewModel_OnLabelTextClick(object sender, RoutedEventArgs e)
        {
            var edit = BaseEdit.GetOwnerEdit((DependencyObject) sender);
            if (edit == null)
            {
                return;
            }

            // Any other kind of editor value is passed on as null.
            var eptmVm = edit.EditValue as ExpressionToPropertyMapViewModel;

            ViewModel.ShowExpressionToPropertyMapViewModelEditor(eptmVm);
        }

        private void GridControl_OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName != "DataTypeCaption")
            {
                return;
            }

            // Cell captions are matched to types by DisplayName. First throws if a caption matches
            // none of the base types or the type itself.
            var actionModelTypes = ViewModel.Type.GetBaseTypesAndSelf(true).ToArray();
            var t1 = actionModelTypes.First(t => t.DisplayName == e.Value1.ToString());
            var t2 = actionModelTypes.First(t => t.DisplayName == e.Value2.ToString());
            // Worked case: if t1 inherits from t2 the result is 1, so in ascending order derived
            // types come after their bases. Unrelated types always give -1.
            e.Result = t1 == t2 ? 0 : t1.InheritsFrom(t2) ? 1 : -1;
            e.Handled = true;
        }

        private void ShedulerInfoPropertyDefinition_OnValidateCell(object sender, ValidateCellEventArgs args)
        {
            // Non-string and empty values are accepted as is. Only non-empty text is checked with
            // Quartz's CronExpression.IsValidExpression, and a failed check marks the cell invalid
            // with the shared message.
            if (!(args.NewValue is string expression))
            {
                return;
            }

            if (expression.IsNullOrEmpty())
            {
                return;
            }

            if (!CronExpression.IsValidExpression(expression))
            {
                args.ErrorContent = Dalritor.Common.Resource.Properties.Resources.Expression_Invalid;
                args.IsValid = false;
            }
        }
    }
}

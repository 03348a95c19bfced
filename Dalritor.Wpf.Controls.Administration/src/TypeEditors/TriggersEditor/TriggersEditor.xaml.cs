/*
 * Code-behind for a trigger editor view whose logic lives in the TriggersEditorViewModel taken
 * from DataContext. Saving, change tracking and model updates are passed straight to that view
 * model. DevExpress editor buttons open expression, filter, child-type and
 * expression-to-property-map dialogs. Each button handler finds the owning BaseEdit from the event
 * source and reads its context from the view model's SelectedObject. It then shows the dialog in a
 * later dispatcher turn and writes the result back to the edit only if the dialog reports success.
 * The grid focus handlers set SelectedObject, which the button handlers later read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PropertyGrid;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.ExpressionToPropertyMap;
using Dalritor.Wpf.Controls.TypeEditors;
using Dalritor.Wpf.Controls.Editors.ChildTypesListEditor;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    public partial class TriggersEditor
    {
        public TriggersEditor()
        {
            InitializeComponent();

            // The property grid's definitions are added here, when the view model arrives as
            // DataContext, instead of in the constructor.
            this.DataContextChanged += TriggersEditor_DataContextChanged;
        }

        private void TriggersEditor_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext is TriggersEditorViewModel viewModel)
            {
                // Each change to a TriggersEditorViewModel appends its definitions; definitions
                // already in the grid are not removed.
                this.PropertyGrid.PropertyDefinitions.AddRange(viewModel.GetAdditionalPropertyDefinitions());
            }
        }

        public TriggersEditorViewModel ViewModel => this.DataContext as TriggersEditorViewModel;

        public override DevExpress.Xpf.Ribbon.RibbonPage GetRibbonPage()
        {
            // The cast throws if the resource is not a RibbonPage. Sharing the DataContext makes
            // the page's bindings resolve against the same view model.
            var result = (DevExpress.Xpf.Ribbon.RibbonPage)this.Resources["TriggersRibbonPage"];
            result.DataContext = this.DataContext;
            return result;
        }

        private void Expression_OnDefaultButtonClick(object sender, RoutedEventArgs e)
        {
            var edit = BaseEdit.GetOwnerEdit(e.OriginalSource as DependencyObject);
            if (edit == null)
            {
                return;
            }

            // Without a selected ITriggerPropertyProvider that has a Property, no dialog opens.
            // The expression's data type comes from the property's final PropertyInfo.
            var property = (ViewModel?.SelectedObject as ITriggerPropertyProvider)?.Property;
            if (property == null)
            {
                return;
            }

            // The dialog runs after this click handler returns. The captured edit gets the new
            // text only when ShowExpressionEditor returns true.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    string value;
                    if (ViewModel.ShowExpressionEditor(
                        edit.EditValue as string, 
                        out value, 
                        MetaPropertyHelper.GetDataType(property.GetFinalPropertyInfo()), 
                        Dalritor.Wpf.Controls.Properties.Resources.TriggerSetPropertyAction_Value_DisplayName))
                    {
                        edit.EditValue = value;
                    }
                }));
        }

        private void ArrayExpression_OnDefaultButtonClick(object sender, RoutedEventArgs e)
        {
            var edit = BaseEdit.GetOwnerEdit(e.OriginalSource as DependencyObject);
            if (edit == null)
            {
                return;
            }

            var elementTypeName = (ViewModel?.SelectedObject as ArrayActionViewModel)?.ArrayElementTypeName;
            if (elementTypeName == null)
            {
                return;
            }
            // The element type is looked up by name in the entity type's model. It is passed to
            // the dialog along with the model's "Boolean" type.
            var arrayElementType = this.ViewModel.EntityType.Model.GetEntityType(elementTypeName);

            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    string value;
                    if (ViewModel.ShowExpressionEditor(
                        edit.EditValue as string, 
                        out value, 
                        arrayElementType,
                        ViewModel.EntityType.Model.GetEntityType("Boolean"),
                        Dalritor.Wpf.Controls.Properties.Resources.TriggerArrayAction_Value_DisplayName))
                    {
                        edit.EditValue = value;
                    }
                }));
        }

        private void Filter_OnDefaultButtonClick(object sender, RoutedEventArgs e)
        {
            var edit = BaseEdit.GetOwnerEdit(e.OriginalSource as DependencyObject);
            if (edit == null)
            {
                return;
            }

            // This follows the same deferred pattern, using the filter editor and no selection
            // checks.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                {
                    if (ViewModel.ShowFilterEditor(
                        edit.EditValue as string, 
                        out var value,
                        Dalritor.Wpf.Controls.Properties.Resources.Trigger_Condition_DisplayName))
                    {
                        edit.EditValue = value;
                    }
                }
            }));
        }

        void TriggersGrid_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Focusing the triggers grid makes the current trigger, even a null one, the selected
            // object.
            this.ViewModel.SelectedObject = this.ViewModel.CurrentTrigger;
        }
        
        void ActionGrid_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // With no current action, SelectedObject keeps its previous value.
            if (this.ViewModel.CurrentTrigger?.CurrentAction != null)
            {
                this.ViewModel.SelectedObject = this.ViewModel.CurrentTrigger.CurrentAction;
            }
        }

        public override bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now)
        {
            return this.ViewModel.SaveChanges(out errors, tags, now);
        }

        public override bool HasChanges => this.ViewModel.HasChanges;
        public override void UpdateModel()
        {
            this.ViewModel.UpdateModel();
        }

        private void UseForChildTypes_Click(object sender, RoutedEventArgs e)
        {
            // Only the sender is captured here; the owning edit is found when the deferred call
            // runs.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => EditChildTypesValue(sender)));
        }

        private void EditChildTypesValue(object sender)
        {
            var edit = BaseEdit.GetOwnerEdit((DependencyObject)sender);
            if (edit == null)
            {
                return;
            }

            var formViewModel = new ChildTypesListEditorFormViewModel
            {
                RootType = this.ViewModel.EntityType,
            };

            var form = new ChildTypesListEditorForm { DataContext = formViewModel };

            this.ViewModel.EditValue(form, formViewModel, 
                () =>
                {
                    // Empty or null text starts the dialog with just the root entity type.
                    // Otherwise each name separated by ';' is looked up in the model, so "A;B"
                    // yields two types.
                    if (string.IsNullOrEmpty((string)edit.EditValue))
                    {
                        return new[] {this.ViewModel.EntityType};
                    }

                    return ((string)edit.EditValue).Split(';')
                        .Select(it => this.ViewModel.EntityType.Model.GetEntityType(it)).ToArray();
                },
                v =>
                {
                    // The chosen types are stored back as a single string through
                    // ChildTypesListTypeConverter.
                    edit.EditValue = ChildTypesListTypeConverter.ToString(v.ToArray());
                });
        }

        private void GridControl_OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Other columns are left unhandled and keep the grid's default sort.
            if (e.Column.FieldName != "EntityTypeCaption")
            {
                return;
            }

            // Captions are matched by display name among the entity type's base types and itself;
            // First throws when no type matches.
            var allTypes = this.ViewModel.EntityType.GetBaseTypesAndSelf(true).ToArray();
            var entityType1 = allTypes.First(t => t.DisplayName == e.Value1.ToString());
            var entityType2 = allTypes.First(t => t.DisplayName == e.Value2.ToString());
            // A type that inherits from the other sorts after it. Any other unequal pair,
            // unrelated types included, yields -1.
            e.Result = entityType1 == entityType2 ? 0 : entityType1.InheritsFrom(entityType2) ? 1 : -1;
            e.Handled = true;
        }

        private void ExpressionToPropertyMapViewModel_OnLabelTextClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var edit = BaseEdit.GetOwnerEdit((DependencyObject)sender);

                if (edit == null)
                {
                    return;
                }

                // If EditValue is not an ExpressionToPropertyMapViewModel, null is passed to the
                // editor.
                var value = edit.EditValue as ExpressionToPropertyMapViewModel;

                var newViewModel = ViewModel.ShowExpressionToPropertyMapViewModelEditor(value);

                // A non-null result replaces the Parameters of the selected object, which is cast
                // to CreateEntityActionViewModel.
                if (newViewModel != null)
                {
                    ((CreateEntityActionViewModel) ViewModel.SelectedObject).Parameters = newViewModel;
                }
            }));
        }
    }
}

/*
 * Code-behind for a page that edits an entity type and its properties; saving, change tracking and
 * model refresh are all passed to the MetapropertyEditorViewModel found in DataContext. Focus
 * handlers choose which view model is selected, and later handlers read that choice. Editor button
 * handlers find the owning BaseEdit and give the view model read and write delegates over its
 * EditValue, so a dialog's result goes back through the editor. Most of these handlers are queued
 * with Dispatcher.BeginInvoke. The page also supplies its ribbon page, a print-export command, a
 * custom sort for the definition-type column and exclusive-default rules for the prohibit-flags
 * multi-select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.Editors.ChildTypesListEditor;
using Dalritor.Wpf.Controls.Editors.EntityOrderEditor;
using Dalritor.Wpf.Controls.Printing;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using Properties = Dalritor.Common.Resource.Properties;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    public partial class MetapropertyEditor : BaseEntityTypeEditorPage
    {
        public MetapropertyEditor()
        {
            InitializeComponent();
            // The command runs only while ViewModel.IsReferanceType is true; it prints the
            // properties grid view in landscape A4 through a preview dialog.
            ExportProperties = new RelayCommand(
                () =>
                {
                    var printableControlLink = new PrintableControlLink(PropertiesGridControl.View, "Экспорт свойств")
                    {
                        Landscape = true,
                        PaperKind = System.Drawing.Printing.PaperKind.A4
                    };
                    var dlg = new DalritorPrintPreview
                    {
                        DataContext = printableControlLink,
                        Title = "Предварительный просмотр списка : Свойства",
                        Icon = Dalritor.Core.Common.ImageResourceHelper.GetImage("Image/new_dalritor/printer_16.png", "Dalritor.Common.Resource")
                    };
                    // ShowDialog blocks until the preview window is closed.
                    dlg.ShowDialog();
                },
                () => ViewModel.IsReferanceType);
        }

        public RelayCommand ExportProperties { get; }

        /// <summary>
        /// The value is null whenever DataContext is not this view model type, so every member
        /// below depends on DataContext having been set to it.
        /// </summary>
        public MetapropertyEditorViewModel ViewModel { get { return DataContext as MetapropertyEditorViewModel; } }

        public override bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now)
        {
            return ViewModel.SaveChanges(out errors, tags, now);
        }

        public override bool HasChanges { get { return ViewModel.HasChanges; } }

        public override void UpdateModel()
        {
            ViewModel.UpdateModel();
        }

        private void Type_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focus on the type area selects the type view model; the ItemList and prohibit-flags
            // handlers read this selection.
            ViewModel.SelectedViewModel = ViewModel.EntityTypeInfoViewModel;
        }

        private void Grid_GotFocus(object sender, RoutedEventArgs e)
        {
            // Focus on the grid selects the current property's view model instead.
            ViewModel.SelectedViewModel = ViewModel.SelectedPropertyViewModel;
        }

        private void BrowsableExpression_OnEditButtonClick(object sender, RoutedEventArgs e)
        {
            EditBooleanExpression(e, Properties.Resources.ModelName_Browsable);
        }

        private void ContainerTypeEditSettings_OnDefaultButtonClick(object sender, RoutedEventArgs e)
        {
            // The container type expression is checked against the data-type return type, not
            // against boolean or the property type.
            EditExpression(e.OriginalSource, ViewModel.ExpressionHelper.DataTypeType,
                Properties.Resources.ModelName_ContainerTypeValue);
        }

        private void PatternExpression_OnEditButtonClick(object sender, RoutedEventArgs e)
        {
            EditPropertyTypeExpression(e, Properties.Resources.ModelName_CalculatedFieldDisplayName);
        }

        private void DefaultValueExpression_OnEditButtonClick(object sender, RoutedEventArgs e)
        {
            EditPropertyTypeExpression(e, Properties.Resources.ModelName_DefaultValue);
        }

        private void MandatoryExpression_OnEditButtonClick(object sender, RoutedEventArgs e)
        {
            EditBooleanExpression(e, Properties.Resources.ModelName_Mandatory);
        }

        private void ReadOnlyExpression_OnEditButtonClick(object sender, RoutedEventArgs e)
        {
            EditBooleanExpression(e, Properties.Resources.ModelName_ReadOnly);
        }

        /// <summary>
        /// Shared by the Browsable, Mandatory and ReadOnly editors, whose expressions must return
        /// boolean.
        /// </summary>
        private void EditBooleanExpression(RoutedEventArgs e, string caption)
        {
            EditExpression(e.OriginalSource, ViewModel.ExpressionHelper.BoolType, caption);
        }

        private void EditPropertyTypeExpression(RoutedEventArgs e, string caption)
        {
            // The return type comes from the selected property's own type, so pattern and
            // default-value expressions are typed to match it; a selected property view model must
            // exist.
            EditExpression(e.OriginalSource, ViewModel.ExpressionHelper.GetObjectType(ViewModel.SelectedPropertyViewModel.PropertyInfo), caption);
        }

        private void EditExpression(object sender, ExpressionType returnType, string caption)
        {
            // The edit is queued on the dispatcher, so it runs only after the current click event
            // has finished being handled.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // OriginalSource is the clicked button part; GetOwnerEdit finds the editor that
                // contains it, and without one nothing happens.
                var edit = BaseEdit.GetOwnerEdit((DependencyObject)sender);
                if (edit == null)
                    return;

                // The getter supplies the current text and the setter writes the result to
                // EditValue, so the grid binding receives the change.
                ViewModel.EditExpression(returnType, () => (string)edit.EditValue, v => edit.EditValue = v, caption);
            }));
        }

        private void OnFilterButtonClick(object sender, RoutedEventArgs e)
        {
            var edit = BaseEdit.GetOwnerEdit((DependencyObject)e.OriginalSource);
            if (edit == null)
                return;

            // Unlike the other editors, this dialog runs at once, not on the dispatcher queue, and
            // the using block disposes it afterwards.
            using (IExpressionEditorControl frm = ViewModel.GetFilterEditorControl(ViewModel.SelectedPropertyViewModel.PropertyInfo))
            {
                frm.ReturnType = ExpressionType.GetBooleanType(ViewModel.SelectedPropertyViewModel.PropertyInfo.GetModel());
                frm.SetExpression((string)edit.EditValue);
                // EditValue is overwritten only when the dialog returns OK; any other result keeps
                // the old filter.
                if (frm.ShowDialog(Properties.Resources.ModelName_DataFilterDisplayName) == DalritorDialogResult.OK)
                    edit.EditValue = frm.ExpressionString;
            }
        }

        public override RibbonPage GetRibbonPage()
        {
            var page = (RibbonPage)Resources["MetaPropertiesPage"];
            // DataContext is this control, so ribbon bindings reach ExportProperties rather than
            // the view model.
            page.DataContext = this;
            return page;
        }

        private void ChildTypes_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // These queued handlers pass sender itself to GetOwnerEdit, not OriginalSource.
                var edit = BaseEdit.GetOwnerEdit((DependencyObject)sender);
                if (edit == null)
                    return;

                // For array properties the root is the element type; for example, an array of some
                // entity type roots the list at that entity type rather than at the array type.
                var formModel = new ChildTypesListEditorFormViewModel
                {
                    RootType = MetaPropertyHelper.IsArrayTypeProperty(ViewModel.SelectedPropertyViewModel.PropertyInfo)
                                   ? MetaPropertyHelper.GetArrayElementType(ViewModel.SelectedPropertyViewModel.PropertyInfo)
                                   : ViewModel.SelectedPropertyViewModel.PropertyInfo.PropertyType,
                };
                var form = new ChildTypesListEditorForm
                {
                    DataContext = formModel
                };

                // The starting list is read from the property's metadata rather than from the
                // editor text, and the result is joined into a string by the converter.
                ViewModel.EditValue(form, formModel,
                                    () => DataMetaProperty.GetChildTypes(ViewModel.SelectedPropertyViewModel.PropertyInfo),
                                    v => edit.EditValue = ChildTypesListTypeConverter.ToString(v.ToArray()));
            }));
        }

        private void EntityOrder_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var edit = BaseEdit.GetOwnerEdit((DependencyObject)sender);
                if (edit == null)
                    return;

                // Entity order and clustered index share this form and this flow and differ only
                // in the title.
                var formModel = new EntityOrderEditorFormViewModel(ViewModel.EntityType) { Title = Properties.Resources.ModelName_EntityOrder };
                var form = new EntityOrderEditorForm
                {
                    DataContext = formModel
                };

                ViewModel.EditValue(form, formModel, () => edit.EditValue as string, v => edit.EditValue = v);
            }));
        }

        private void ClusteredIndex_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var edit = BaseEdit.GetOwnerEdit((DependencyObject)sender);
                if (edit == null)
                    return;

                var formModel = new EntityOrderEditorFormViewModel(ViewModel.EntityType) { Title = Properties.Resources.ModelName_ClusteredIndex };
                var form = new EntityOrderEditorForm
                {
                    DataContext = formModel
                };

                ViewModel.EditValue(form, formModel, () => edit.EditValue as string, v => edit.EditValue = v);
            }));
        }

        private void Indexes_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var edit = BaseEdit.GetOwnerEdit((DependencyObject)sender);
                if (edit == null)
                    return;

                ViewModel.EditIndexes(() => edit.EditValue as string, (s) => edit.EditValue = s);
            }));
        }

        private void ItemList_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var edit = BaseEdit.GetOwnerEdit((DependencyObject)sender);
                if (edit == null)
                    return;

                // The item list is written straight to the selected view model rather than to
                // EditValue; if the selection is neither a property view model nor a value type
                // view model, nothing is edited.
                if (ViewModel.SelectedViewModel is EntityPropertyInfoViewModel)
                {
                    var propertyViewModel = (EntityPropertyInfoViewModel)ViewModel.SelectedViewModel;
                    ViewModel.EditItemList(() => propertyViewModel.ItemList, (s) => propertyViewModel.ItemList = s);
                }
                else if (ViewModel.SelectedViewModel is ValueEntityTypeViewModel)
                {
                    var typeViewModel = (ValueEntityTypeViewModel)ViewModel.SelectedViewModel;
                    ViewModel.EditItemList(() => typeViewModel.ItemList, (s) => typeViewModel.ItemList = s);
                }
                // The property grid is refreshed in every case so that it shows a changed
                // ItemList.
                PropertGrid.InvalidateData();
            }));
        }

        private void CheckList_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var edit = BaseEdit.GetOwnerEdit((DependencyObject)sender);
                if (edit == null)
                    return;

                ViewModel.EditCheckList(() => edit.EditValue as string, (s) => edit.EditValue = s);
            }));
        }

        private void GridControl_OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only the DefinitionTypeName column is sorted here; the grid sorts all other columns
            // itself.
            if (e.Column.FieldName != "DefinitionTypeName")
                return;

            // Cells hold display names, so each name is matched against the type's base chain and
            // the type itself; First throws if a name matches none.
            var entityTypes = ViewModel.EntityType.GetBaseTypesAndSelf().ToArray();
            var type1 = entityTypes.First(t => t.DisplayName == e.Value1.ToString());
            var type2 = entityTypes.First(t => t.DisplayName == e.Value2.ToString());

            // Derived types sort after their bases: with base A and derived B, comparing B with A
            // gives 1 and comparing A with B gives -1, so A comes first.
            e.Result = ReferenceEquals(type1, type2) ? 0 : type1.InheritsFrom(type2) ? 1 : -1;
            e.Handled = true;
        }

        public override void EndEdit()
        {
            // Ending the edit discards any unsaved model changes before the base class runs.
            ViewModel.EntityType.GetModel().RejectChanges();
            base.EndEdit();
        }

        private void DataViewBase_OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            if (e.MenuType == GridMenuType.RowCell)
            {
                // The right-clicked row becomes focused first, so commands in the context menu act
                // on that row.
                PropertiesGridControl.View.FocusedRowHandle = ((GridCellMenuInfo)e.MenuInfo).Row.RowHandle.Value;
                var page = GetRibbonPage();
                // The context menu is built from the same ribbon page the editor shows.
                ViewModel?.ContextMenuService.CreateContextMenu(e.Customizations, page);
            }
        }

        private void ProhibitAttribute_OnPopupContentSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var edit = (ComboBoxEdit)sender;
            // The first prohibit flag acts as an exclusive default; this cast assumes the selected
            // view model is a reference-type view model.
            var def = ((ReferenceModelEntityTypeViewModel)ViewModel.SelectedViewModel).ProhibitFlagsList.First();

            // Picking the default alone clears every other flag.
            if (e.AddedItems.Count == 1 && e.AddedItems[0] == def)
            {
                edit.SelectedItems.Clear();
                edit.SelectedItems.Add(def);
            }
            else if (e.AddedItems.Count == 1 && edit.SelectedItems.Contains(def))
            {
                edit.SelectedItems.Remove(def);
                edit.SelectedItems.AddRange(e.AddedItems.Cast<object>());
            }
            else if (e.RemovedItems.Count == 1 && e.RemovedItems[0] == def)
            {
                edit.SelectedItems.Clear();
                edit.SelectedItems.Add(def);
            }
            else
            {
                // Any other change applies its removals and additions, and an empty result falls
                // back to the default, so the selection is never left empty.
                foreach (var item in e.RemovedItems)
                    edit.SelectedItems.Remove(item);
                edit.SelectedItems.AddRange(e.AddedItems.Cast<object>());
                if (edit.SelectedItems.Count == 0)
                    edit.SelectedItems.Add(def);
            }
            // Marking the event handled stops the editor's normal selection handling from
            // overriding these rules.
            e.Handled = true;
        }
    }
}

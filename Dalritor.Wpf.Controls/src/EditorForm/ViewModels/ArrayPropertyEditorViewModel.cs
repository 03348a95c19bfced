/*
 * Backs an editor for an entity property that holds an array of entities, exposing the array as
 * EntityViewModel wrappers and three commands that change it. Select opens a multi-row picker
 * seeded with the current items and writes the choice back to the edit control. Refresh reloads
 * the grid while keeping the edit's value, and Add creates an element, shows it in a dialog and
 * appends it to the array. Select and Add end by calling UpdateSource on the edit's EditValue
 * binding.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.EditorForm.ViewModels
{
    public class ArrayPropertyEditorViewModel : BaseEntitiesEditorViewModel
    {
        public ArrayPropertyEditorViewModel(BaseLayoutViewModel parentViewModel, string propertyName,
            IEditorFormFactory entityCommandFactory, IEntityManager entityManager, IExpressionParsing expressionParsing,
            IExpressionEvaluator expressionEvaluator)
            : base(parentViewModel, propertyName)
        {
            SelectCommand =
                new RelayCommand(o =>
                {
                    var edit = o as ReferenceLookUpEdit;
                    if (edit == null) return;

                    // EditValue must be null or an IEnumerable<EntityViewModel>; null becomes an
                    // empty sequence, so the picker opens with nothing preselected, and any other
                    // type makes the cast throw.
                    var entityViewModels = (IEnumerable<EntityViewModel>) edit.EditValue ??
                                           Enumerable.Empty<EntityViewModel>();

                    var result =
                        entityCommandFactory.SelectEntitiesFromList(
                            edit.EntitiesRepository,
                            DevExpress.Xpf.Grid.MultiSelectMode.MultipleRow,
                            entityViewModels.Select(evm => evm.Entity), DisplayProperty, ParentProperty,
                            edit.EditorViewModel.ShowOnlyDisplayProperty, edit.EditorViewModel.SearchEnabled,
                            edit.EditorViewModel.LoadMannualy,
                            edit.EditorViewModel.ShowSettings,
                            edit.EditorViewModel.LoadImmediately);

                    // A cancelled picker leaves both the edit and the array untouched.
                    if (!result.IsSelected) return;

                    edit.EditValue = result.SelectedEntities;
                    // Pushing EditValue to its binding source carries the selection into the bound
                    // property; the null-conditional skips this when the edit has no binding.
                    edit.GetBindingExpression(DevExpress.Xpf.Editors.BaseEdit.EditValueProperty)?.UpdateSource();
                });
            RefreshCommand =
                new RelayCommand(o =>
                {
                    var edit = o as ReferenceLookUpEdit;
                    if (edit == null) return;

                    // The value is kept across the grid reload and put back afterwards, so the
                    // edit shows the same value after the rows are reloaded.
                    var value = edit.EditValue;

                    GridViewModel.Load();

                    edit.EditValue = value;
                    base.Refresh();
                });

            AddCommand = new RelayCommand(
                o =>
                {
                    // Without an array on the entity a saved record could not be linked to it, so
                    // none is created.
                    if (!(Entity[PropertyName] is IArrayType<IEntity>)) return;

                    // The element type comes from the property metadata rather than from existing
                    // items, so an empty array works too.
                    var property = Entity.EntityType.GetProperty(PropertyName);
                    var type = property.GetArrayElementType();

                    var newEntity = entityManager.CreateEntity(type);

                    // With a filter in the metadata, it is parsed, bound to the owning entity and
                    // applied to the new entity before the dialog opens; without one, expression
                    // stays null in every step below.
                    var filter = DataMetaProperty.GetFilter(property);
                    Expression expression = null;
                    if (!filter.IsNullOrEmpty())
                    {
                        expression = expressionParsing.Parse(filter);
                        expression = expression.ApplyExtendedData(Entity, property.PropertyType, null, false);
                        expression.ApplyTo(newEntity);
                    }

                    expression = expression?.Optimize(new EntityTypeContext(property.GetDataType()));

                    // Entities of an additional entity type are not saved by the dialog and get a
                    // title of "Добавление " followed by the type's caption; others are saved and
                    // get no custom title.
                    var saveResult =
                        entityCommandFactory.VisualizeEntity(
                            new EntityEditCommandContext
                            {
                                Entity = newEntity,
                                NeedSave = !newEntity.EntityType.IsAdditionalEntityType(),
                                ShowDialog = true,
                                NeedRefresh = false,
                                NeedValidate = true,
                                Expression = expression,
                                WarningOnExpressionFailed = true,
                                CustomTitle = newEntity.EntityType.IsAdditionalEntityType()
                                    ? "Добавление " + newEntity.EntityType.GetCaption()
                                    : null
                            }, true, newEntity);

                    if (!saveResult) return;

                    string error;
                    // The element is added only when the result is null or true; false or any
                    // non-bool value, such as a string, drops the new entity after the dialog.
                    var expressionOk = expressionEvaluator.Evaluate(expression, newEntity, out error);
                    if (expressionOk != null && (!(expressionOk is bool) || !((bool) expressionOk))) return;

                    ((IArrayType<IEntity>) Entity[PropertyName]).Add(newEntity);

                    // A List<IEntity> is not an IList<object>, since generic lists are invariant,
                    // so the Value setter passes it to the base setter as it is.
                    Value = ((IArrayType<IEntity>) Entity[PropertyName]).ToList();

                    // Without a ReferenceLookUpEdit parameter the array is still extended; only
                    // the binding push is skipped.
                    var referenceLookUpEdit = o as ReferenceLookUpEdit;
                    if (referenceLookUpEdit == null) return;

                    referenceLookUpEdit.GetBindingExpression(DevExpress.Xpf.Editors.BaseEdit.EditValueProperty)
                        ?.UpdateSource();
                });

            MaxHeight = 200;
            GridViewStyle = GridViewStyle.Table;
        }

        public double MaxHeight { get; set; }
        public GridViewStyle GridViewStyle { get; set; }

        public DevExpress.Xpf.Editors.FindMode SearchPanelFindMode { get; set; }
        public DevExpress.Xpf.Grid.ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowSearchPanelFindButton { get; set; }
        public DevExpress.Xpf.Grid.ShowSearchPanelMode ShowSearchPanelMode { get; set; }

        public override object Value
        {
            get
            {
                // Each read builds new wrappers over the current items; null comes back when the
                // property does not hold an entity array.
                var array = Entity[PropertyName] as IArrayType<IEntity>;
                if (array == null)
                    return null;

                return
                    array.Select(
                            entity => new EntityViewModel(entity, DisplayProperty, ParentProperty))
                        .ToList();
            }
            set
            {
                // Only a value whose runtime type implements IList<object> is wrapped in a lazy
                // cast to EntityViewModel, which throws on enumeration if an item has another
                // type; null and all other values go to the base setter unchanged.
                var array = value as System.Collections.Generic.IList<object>;
                base.Value = (array != null ? array.Cast<EntityViewModel>() : null) ?? value;
            }
        }
    }
}

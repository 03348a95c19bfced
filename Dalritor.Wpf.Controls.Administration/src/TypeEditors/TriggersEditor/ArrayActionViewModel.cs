/*
 * Wraps an add-to-array or remove-from-array trigger action for editing. The user picks an array
 * property of the edited entity type, one of that array's element types, and a condition
 * expression over the element. Choosing the property rebuilds the list of element types, and
 * choosing the element type rebuilds the converter that displays the condition, so the setters
 * form a chain. Edits stay in this view model until ApplyChanges writes them into the wrapped
 * action or into a new action created by the base class. HasChanges compares each edited field
 * with the wrapped action.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Actions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Data;
using Dalritor.Wpf.Controls.Expressions;
using Dalritor.Wpf.Controls.Helpers;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    public class ArrayActionViewModel : ActionViewModel, ITriggerPropertyProvider
    {
        #region Fields

        /// <summary>
        /// Действие триггера, обернутое данным типом.
        /// </summary>
        private readonly BaseArrayAction _action;

        /// <summary>
        /// Выражение.
        /// </summary>
        private string _value;

        /// <summary>
        /// Уникальное имя свойства, для которого создается правило.
        /// </summary>
        private string _entityPropertyName;

        /// <summary>
        /// Тип которого мы ищем в массиве.
        /// </summary>
        private string _arrayElementTypeName;

        /// <summary>
        /// Конвертор наименований свойств.
        /// </summary>
        private IExpressionValueConverter _expressionConverter;

        #endregion

        #region Properties
        /// <summary>
        /// Икона, для различния действия по удалению и добавлению.
        /// </summary>
        public override ImageSource Icon =>
            _action is AddToArrayAction
                ? ImageResourceHelper.GetImage("Image/new_dalritor/Trigger_action_AddToArray_16.png", "Dalritor.Common.Resource")
                .GetFreezed()
                : ImageResourceHelper.GetImage("Image/new_dalritor/Trigger_action_RemoveFromArray_16.png", "Dalritor.Common.Resource")
                    .GetFreezed();
        

        /// <summary>
        /// Список типов из массива свойства.
        /// </summary>
        [Browsable(false)]
        public ObservableCollection<GenericItemInfo<string>> ArrayRefEntityTypes { get; } =
            new ObservableCollection<GenericItemInfo<string>>();
        #endregion

        #region Constructors
        /// <summary>
        ///  Создает новый экземпляр класса <see cref="ArrayActionViewModel"/>.
        /// </summary>
        /// <param name="action">Действие триггера, обернутое данным типом.</param>
        /// <param name="triggerViewModel">Контейнер модели вида.</param>
        public ArrayActionViewModel(BaseArrayAction action, TriggerViewModel triggerViewModel):base(action,triggerViewModel)
        {
            // The base constructor has already set TriggerViewModel, which the EntityPropertyName
            // setter below needs in order to resolve Property.
            _action = action;
            // This must run before ArrayElementTypeName is set. At this point
            // _arrayElementTypeName is still null, so the EntityPropertyName setter always resets
            // it to null. If the order were swapped, the element type loaded from the action would
            // be wiped.
            EntityPropertyName = _action.Property?.Name;
            Value = _action.Condition;
            // Going through the setter also builds ExpressionConverter for the stored element
            // type, so the condition can be displayed right away.
            ArrayElementTypeName = _action.ArrayElementType?.Name;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Возвращает или задает конвертор для отображения выражения.
        /// </summary>
        [Browsable(false)]
        public IExpressionValueConverter ExpressionConverter
        {
            get => _expressionConverter;
            // Only the ArrayElementTypeName setter assigns this, so the converter always matches
            // the selected element type, or is null when no type is selected.
            private set => SetPropertyValue(ref _expressionConverter, value, nameof(ExpressionConverter));
        }

        /// <summary>
        /// Возвращает или задает выражение.
        /// </summary>
        [LocalizedDescription(typeof(Resources), nameof(Resources.TriggerArrayAction_Value_Description))]
        [LocalizedDisplayName(typeof(Resources), nameof(Resources.TriggerArrayAction_Value_DisplayName))]
        [PropertyGridEditor(TemplateKey = "ArrayExpression")]
        public string Value
        {
            get => _value;
            // Holds the condition as stored in the action. HasChanges compares it with Condition,
            // and ApplyChanges copies it back.
            set => SetPropertyValue(ref _value, value, nameof(Value));
        }

        /// <summary>
        /// Возвращает или задает уникальное имя свойства, для которого создается правило.
        /// </summary>
        [LocalizedDescription(typeof(Resources), nameof(Resources.TriggerArrayAction_EntityPropertyName_Description))]
        [LocalizedDisplayName(typeof(Resources), nameof(Resources.TriggerArrayAction_EntityPropertyName_DisplayName))]
        [PropertyGridEditor(TemplateKey = "ArrayEntityPropertyName")]
        public string EntityPropertyName
        {
            get => _entityPropertyName;
            set
            {
                // Property is also notified because it is derived from this name and builds a new
                // CombinedEntityPropertyInfo on each read.
                SetPropertyValue(ref _entityPropertyName, value, nameof(EntityPropertyName), nameof(Property));
                // The element type list is rebuilt on every change, including clearing it to
                // empty, and ArrayElementTypeName is reset when it is no longer in the list.
                ArrayRefEntityTypes.Clear();
                // Stays false when the name is empty, so clearing the property also clears the
                // element type.
                var keepElementType = false;
                if (!string.IsNullOrEmpty(_entityPropertyName))
                {
                    // Resolves the element type of the selected array property, through its final
                    // property info.
                    var type = MetaPropertyHelper.GetArrayElementType(Property.GetFinalPropertyInfo());
                    // The list is materialized because it is read twice, once to check the current
                    // selection and once to fill ArrayRefEntityTypes. For example, if the elements
                    // are of type A with a subtype B, a current selection of "B" is kept, while
                    // "C" is reset.
                    var types = type.GetChildTypesAndSelf().ToList();
                    keepElementType = types.Any(it => it.Name == _arrayElementTypeName);
                    ArrayRefEntityTypes.AddRange(types.
                        Select(it => new GenericItemInfo<string>(it.DisplayName, it.Name)));
                }
                // The reset goes through the property setter, so ExpressionConverter is cleared as
                // well.
                if (!keepElementType)
                    ArrayElementTypeName = null;
            }
        }

        /// <summary>
        /// Возвращает или задает тип который мы ищем в массиве.
        /// </summary>
        [LocalizedDescription(typeof(Resources), nameof(Resources.TriggerArrayAction_ArrayElementTypeName_Description))]
        [LocalizedDisplayName(typeof(Resources), nameof(Resources.TriggerArrayAction_ArrayElementTypeName_DisplayName))]
        [PropertyGridEditor(TemplateKey = "ArrayRefEntityType")]
        public string ArrayElementTypeName
        {
            get => _arrayElementTypeName;
            set
            {
                SetPropertyValue(ref _arrayElementTypeName, value, nameof(ArrayElementTypeName));
                // The converter resolves names against the chosen element type from the model and
                // is given the editor's boolean type. An empty or null name leaves no converter.
                if (!string.IsNullOrEmpty(_arrayElementTypeName))
                    ExpressionConverter =
                        new ExpressionSystemToDisplayConverter(
                            new EntityTypeContext(TriggerViewModel.EditorViewModel.EntityType.Model
                                .GetEntityType(_arrayElementTypeName)),
                            TriggerViewModel.EditorViewModel.ExpressionHelper.BoolType,
                            TriggerViewModel.EditorViewModel.ExpressionConverterService);
                else
                    ExpressionConverter = null;
            }
        }

        /// <summary>
        /// Возвращает свойство.
        /// </summary>
        [Browsable(false)]
        public CombinedEntityPropertyInfo Property => string.IsNullOrEmpty(EntityPropertyName)
            ? null
            : new CombinedEntityPropertyInfo(TriggerViewModel.EditorViewModel.EntityType, EntityPropertyName);

        /// <summary>
        /// Определяет, были ли внесены изменения в действие триггера с момента его создания.
        /// </summary>
        [Browsable(false)]
        public override bool HasChanges => base.HasChanges || _action.Condition != Value
                                        || !Equals(_action.Property, TriggerViewModel.EditorViewModel.EntityType.GetProperty(EntityPropertyName, true))
                                        || _action.ArrayElementType?.Name != ArrayElementTypeName;
        #endregion

        #region Methods
        /// <summary>
        /// The base class calls this both from CommitChanges, on the wrapped action, and from
        /// CreateAction, on a new action the factory creates with the wrapped action's type name.
        /// In both cases the cast to BaseArrayAction matches.
        /// </summary>
        protected override void ApplyChanges(TriggerAction action)
        {
            // The base call copies Name. The array-specific fields follow.
            base.ApplyChanges(action);
            var arrayAction = (BaseArrayAction) action;
            // Resolves the property the same way HasChanges does, so after a commit that
            // comparison reports no difference.
            arrayAction.Property = TriggerViewModel.EditorViewModel.EntityType.GetProperty(EntityPropertyName, true);
            arrayAction.Condition = Value;
            // The element type is looked up by name in the entity type's model.
            arrayAction.ArrayElementType =
                TriggerViewModel.EditorViewModel.EntityType.GetModel().GetEntityType(ArrayElementTypeName);
        }
        /// <summary>
        /// Performs no work. Edits reach the action only through ApplyChanges.
        /// </summary>
        public override void UpdateModel()
        {
            
        }
        #endregion
    }
}

/*
 * Backs the property-grid editor for a trigger action that creates an entity: the user picks an
 * entity type by name and gives a formula for each of its properties. The formulas exist in two
 * forms that are kept in step. PropertyMap is the serialized string stored on the action.
 * Parameters is a view model with one row per editable property of the chosen type.
 * RefreshParameters builds Parameters from the type and PropertyMap, and assigning Parameters
 * writes the string back. HasChanges compares both against the wrapped action, and ApplyChanges
 * copies them onto it, resolving the type by name.
 */
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Actions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.ExpressionToPropertyMap;
using Dalritor.Wpf.Controls.Helpers;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using ExpressionToPropertyMap =
    Dalritor.Wpf.Controls.ExpressionToPropertyMap;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    /// <summary>
    /// Модель для редактирования действия создания сущности.
    /// </summary>
    public class CreateEntityActionViewModel : ActionViewModel
    {
        private string _propertyMap;
        /// <summary>
        /// The action being edited is left unchanged while editing, so HasChanges can compare
        /// against its original values.
        /// </summary>
        private readonly CreateEntityAction _action;
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private string _entityTypeName;
        private ExpressionToPropertyMapViewModel _parameters;

        public CreateEntityActionViewModel(CreateEntityAction action, TriggerViewModel triggerViewModel,
            IDataStructService dataStructService, IExpressionConverter expressionConverter,
            IExpressionEditorFactory expressionEditorFactory)
            : base(action, triggerViewModel)
        {
            _action = action;
            _dataStructService = dataStructService;
            _expressionConverter = expressionConverter;
            _expressionEditorFactory = expressionEditorFactory;
            // Must run before PropertyMap is assigned. When the name is non-null, this setter
            // clears PropertyMap and rebuilds Parameters with no formulas, so the saved map is
            // restored on the next line and applied by the RefreshParameters call after it. With a
            // null type name the setter does nothing, because the field is already null.
            EntityTypeName = _action.EntityType?.Name;
            //Надо делать копию, чтобы предотвратить изменение значения в свойстве через параметры.
            PropertyMap = _action.PropertyMap;
            RefreshParameters();
        }

        #region Свойства

        /// <summary>
        /// Имя типа создаваемой сущности.
        /// </summary>
        [Description("Задает тип создаваемой сущности.")]
        [DisplayName("Тип сущности")]
        [PropertyGridEditor(TemplateKey = "RefEntityType")]
        public string EntityTypeName
        {
            get { return _entityTypeName; }
            set
            {
                // Assigning the same name is ignored, so formulas are dropped only when the type
                // really changes.
                if (_entityTypeName != value)
                {
                    SetPropertyValue(ref _entityTypeName, value, "EntityTypeName");
                    // Formulas of the old type would not match the new type's properties, so the
                    // map is cleared before Parameters is rebuilt.
                    PropertyMap = null;
                    RefreshParameters();
                }
            }
        }

        /// <summary>
        /// Строка соответствия свойств создаваемой сущности и формул для них.
        /// </summary>
        [Browsable(false)]
        public string PropertyMap
        {
            get { return _propertyMap; }
            set { SetPropertyValue(ref _propertyMap, value, "PropertyMap"); }
        }

        /// <summary>
        /// Формулы для свойств создаваемой сущности.
        /// </summary>
        [Description("Задает параметры для генерации отчет для тела уведомления. ")]
        [DisplayName("Формулы для свойств сущности")]
        [PropertyGridEditor(TemplateKey = "ExpressionToPropertyMapTemplate")]
        public ExpressionToPropertyMapViewModel Parameters
        {
            get { return _parameters; }
            set
            {
                // Each row is serialized as Name:Result, and rows are joined with ';'. Inside a
                // result, ':' and ';' are replaced by <colon> and <semicolon> so they do not break
                // the format. For rows A with result x:1 and B with no result, the map becomes
                // A:x<colon>1;B:.
                _parameters = value;
                PropertyMap = string.Join(";", _parameters.Properties.Select(p =>
                    p.Name + ":" + p.Result?.Replace(":", "<colon>").Replace(";", "<semicolon>")));
                OnPropertyChanged("Parameters");
            }
        }

        private void RefreshParameters()
        {
            // Without a type name, or when the model has no such type, Parameters keeps its
            // previous value.
            if (string.IsNullOrEmpty(EntityTypeName))
                return;

            var type = _dataStructService.GetModel().GetEntityType(EntityTypeName);

            if (type == null)
                return;

            var properties = CreateEntityAction.ParsePropertyMap(PropertyMap, type);
            // Only properties a user may set get a row: system, calculated, code-calculated and
            // UID properties and the names in the system property list are left out. Each row
            // carries caption, category, property type, the mandatory flag (its string compared
            // with True) and the default value, with the trigger's entity type as the formula
            // context.
            var viewModel = new ExpressionToPropertyMapViewModel(
                type.GetProperties(true, null)
                    .Where(it => !MetaPropertyHelper.IsSystem(it) && !MetaPropertyHelper.IsCalculatedProperty(it) && !it.IsUIDProperty &&
                        !BaseStructureProvider.SystemPropertiesNames.Contains(it.Name) && !MetaPropertyHelper.IsCalculatedByCodeProperty(it))
                    .Select(p => new ExpressionToPropertyViewModel(_expressionConverter, p.Name,
                        PropertyUIHelper.GetCaption(p),
                        EntityMemberInfo.CategoryMetaProperty.GetConvertedValue((p)),
                        TriggerViewModel.EditorViewModel.EntityType, p.PropertyType, null,
                        EntityPropertyInfo.MandatoryStringMetaProperty.GetConvertedValue(p) == "True",
                        EntityPropertyInfo.DefaultValueMetaProperty.GetConvertedValue(p), false
                    )).ToList(), _expressionEditorFactory);

            // Parsed formulas are matched to rows by property name. Pairs whose property has no
            // row are ignored, and rows without a pair are left as created.
            if (properties != null)
                foreach (var paramPair in properties)
                {

                    ExpressionToPropertyViewModel property = viewModel.Properties
                        .FirstOrDefault(p => Equals(p.Name, paramPair.Property.Name));
                    if (property != null)
                        property.Result = paramPair.Value;
                }
            // Written to the field rather than through the Parameters setter, so the map is not
            // re-serialized from the rows it was just parsed into.
            _parameters = viewModel;
            OnPropertyChanged("Parameters");
        }

        /// <summary>
        /// Иконка для отображения типа действия.
        /// </summary>
        public override ImageSource Icon
        {
            // A new image is fetched on every read.
            get { return ImageResourceHelper.GetImage("Image/new_dalritor/Trigger_action_CreateEntity_16.png", "Dalritor.Common.Resource").GetFreezed();}
        }

        #endregion Свойства

        /// <summary>
        /// Перекрыто для проверки моделей на изменение.
        /// </summary>
        [Browsable(false)]
        public override bool HasChanges
        {
            get
            {
                // A null map and an empty one count as equal, matching ApplyChanges, which stores
                // null as an empty string.
                return base.HasChanges || (_action.EntityType?.Name != EntityTypeName) || ((_action.PropertyMap ?? "") != (PropertyMap ?? ""));
            }
        }

        /// <summary>
        /// Перекрыто для записи изменений в соответствующее действие.
        /// </summary>
        /// <param name="action">Действие для применения изменений.</param>
        protected override void ApplyChanges(TriggerAction action)
        {
            base.ApplyChanges(action);
            var value = (CreateEntityAction)action;
            value.PropertyMap = PropertyMap ?? "";
            // The type is looked up in the current model by name, and an empty name clears it.
            value.EntityType = !string.IsNullOrEmpty(EntityTypeName)
                ? _dataStructService.GetModel().GetEntityType(EntityTypeName)
                : null;
            value.Name = Name;
        }

        /// <summary>
        /// Может выполняться перед сохранением.
        /// Для выполнения перед сохранением действия (триггера) необходимо переопределить метод в наследнике.
        /// </summary>
        public override void UpdateModel()
        {
            //Не требуется
        }
    }
}

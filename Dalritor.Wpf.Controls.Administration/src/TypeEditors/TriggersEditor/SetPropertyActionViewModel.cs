/*
 * Backs the property-grid editor for a trigger action that sets a property of the trigger's entity
 * type to the value of an expression. The property name and the expression text are edited as
 * plain strings. Property and ExpressionConverter are recomputed from the name and the editor's
 * entity type on every read, so they always follow the current name. HasChanges compares the
 * strings with the wrapped action, and ApplyChanges writes them back onto it.
 */
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Actions;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Expressions;
using Dalritor.Wpf.Controls.Helpers;
using Dalritor.Wpf.Controls.Properties;
using System.ComponentModel;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    /// <summary>
    /// Модель для редактирования действия установки значения свойства.
    /// </summary>
    public class SetPropertyActionViewModel : ActionViewModel, ITriggerPropertyProvider
    {
        /// <summary>
        /// Original action, read by HasChanges for comparison.
        /// </summary>
        private readonly SetPropertyAction _action;
        private string _value;
        private string _entityPropertyName;

        public SetPropertyActionViewModel(SetPropertyAction action, TriggerViewModel triggerViewModel)
            : base(action, triggerViewModel)
        {
            _action = action;
            EntityPropertyName = _action.Property?.Name;
            Value = _action.Value;
        }

        #region Свойства

        public override ImageSource Icon => ImageResourceHelper.GetImage("Image/new_dalritor/Trigger_action_SetProperty_16.png", "Dalritor.Common.Resource").GetFreezed();

        #region Редактируемые свойства

        [LocalizedDescription(typeof(Resources), "TriggerSetPropertyAction_Value_Description")]
        [LocalizedDisplayName(typeof(Resources), "TriggerSetPropertyAction_Value_DisplayName")]
        [PropertyGridEditor(TemplateKey = "Expression")]
        public string Value
        {
            get { return _value; }
            set { SetPropertyValue(ref _value, value, "Value"); }
        }

        [LocalizedDescription(typeof(Resources), "TriggerSetPropertyAction_EntityPropertyName_Description")]
        [LocalizedDisplayName(typeof(Resources), "TriggerSetPropertyAction_EntityPropertyName_DisplayName")]
        [PropertyGridEditor(TemplateKey = "EntityPropertyName")]
        public string EntityPropertyName
        {
            get { return _entityPropertyName; }
            // The extra names raise change notifications for Property and ExpressionConverter as
            // well, because both are derived from this name.
            set { SetPropertyValue(ref _entityPropertyName, value, "EntityPropertyName", "Property", "ExpressionConverter"); }
        }

        #endregion Редактируемые свойства

        [Browsable(false)]
        public CombinedEntityPropertyInfo Property
        {
            get
            {
                if (!string.IsNullOrEmpty(EntityPropertyName))
                {
                    // A new instance is built on each read, so it must be compared with Equals
                    // rather than by reference, as HasChanges does.
                    return new CombinedEntityPropertyInfo(TriggerViewModel.EditorViewModel.EntityType, EntityPropertyName);
                }
                return null;
            }
        }

        [Browsable(false)]
        public IExpressionValueConverter ExpressionConverter
        {
            get
            {
                // With no property chosen there is no target type, so no converter is offered.
                if(string.IsNullOrEmpty(EntityPropertyName))
                    return null;

                // The converter works in the context of the trigger's entity type. It is given the
                // object type that the expression helper derives from the chosen property's final
                // property info.
                return new ExpressionSystemToDisplayConverter(
                    new EntityTypeContext(TriggerViewModel.EditorViewModel.EntityType),
                    TriggerViewModel.EditorViewModel.ExpressionHelper.GetObjectType(Property.GetFinalPropertyInfo()),
                    TriggerViewModel.EditorViewModel.ExpressionConverterService);
            }
        }

        /// <summary>
        /// Перекрыто для проверки моделей на изменение.
        /// </summary>
        [Browsable(false)]
        public override bool HasChanges
        {
            get
            {
                // Rebuilt from the current name because the action holds a property object while
                // this model holds only its name; a null name compares as no property.
                var prop = EntityPropertyName != null
                    ? new CombinedEntityPropertyInfo(TriggerViewModel.EditorViewModel.EntityType, EntityPropertyName)
                    : null;
                return base.HasChanges || _action.Value != Value || !Equals(_action.Property, prop);
            }
        }

        #endregion Свойства

        /// <summary>
        /// Перекрыто для записи изменений в соответствующее действие.
        /// </summary>
        /// <param name="action">Действие для применения изменений.</param>
        protected override void ApplyChanges(TriggerAction action)
        {
            base.ApplyChanges(action);
            var value = (SetPropertyAction)action;
            // The property is resolved against the editor's entity type at the moment the changes
            // are applied.
            value.Property = new CombinedEntityPropertyInfo(TriggerViewModel.EditorViewModel.EntityType,
                EntityPropertyName);
            value.Value = Value;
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

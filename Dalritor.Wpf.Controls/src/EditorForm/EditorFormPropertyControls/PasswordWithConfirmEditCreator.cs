using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using System.Windows;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    /// <summary>
    /// Creator for "Password" properties: a control with a password box and a confirmation box,
    /// both limited by the same maximum length.
    /// </summary>
    public class PasswordWithConfirmEditCreator : EditorFormControlCreator
    {
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of PasswordWithConfirmEditCreator.
        /// </summary>
        public PasswordWithConfirmEditCreator(IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing)
        {
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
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
            (editor as PasswordControl).PasswordEdit.EditValue = value;
        }

        /// <summary>
        /// Вернуть значение из контрола.
        /// </summary>
        /// <param name="editor"></param>
        /// <returns></returns>
        public override object GetValue(FrameworkElement editor)
        {
            return (editor as PasswordControl).PasswordEdit.EditValue;
        }

        /// <summary>
        /// Задать контрол для отображения.
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            return new PasswordControl();
        }

        /// <summary>
        /// Задать свойство для отображения (контрол назначает однотипный контрол для свойства).
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="property">Сеттер свойства.</param>
        /// <returns></returns>
        public override void SetProperty(FrameworkElement editor, IRuntimePropertyInfo property)
        {
            // The length limit is applied before the base logic runs, both when the control is set
            // up by property and by type.
            SetMetaPropertyProvider(editor, property);
            base.SetProperty(editor, property);
        }

        /// <summary>
        /// Задать тип для отображения (контрол назначает однотипный контрол для задавемого типа).
        /// </summary>
        /// <param name="editor"></param>
        /// <param name="entityType">сеттер типа.</param>
        /// <returns></returns>
        public override void SetType(FrameworkElement editor, EntityType entityType)
        {
            SetMetaPropertyProvider(editor, entityType);
            base.SetType(editor, entityType);
        }

        private void SetMetaPropertyProvider(FrameworkElement editor, IObjectMetaPropertyProvider metaPropertyProvider)
        {
            var passwordWithConfirmEdit = (PasswordControl)editor;
            var maxLength = MaxLengthMetaProperty.GetMaxLength(metaPropertyProvider);
            // A maximum length of zero or less leaves the boxes at their own default limit.
            if (maxLength > 0)
            {
                // Both boxes get the same limit, so the confirmation can never be longer than the
                // password it must match.
                passwordWithConfirmEdit.PasswordEdit.MaxLength = maxLength;
                passwordWithConfirmEdit.PasswordConfirmEdit.MaxLength = maxLength;
            }
        }

        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property, EditorLayoutViewModel viewModel, string prefix = "")
        {
            var editControl = (PasswordControl)editor;
            // Mandatory is evaluated once, against the entity at binding time; it is not
            // re-evaluated if that entity changes later.
            editControl.IsMandatory = MandatoryMetaProperty.GetMandatory(viewModel.Entity, property, _expressionEvaluator, _expressionParsing);
            editControl.SetBinding(PasswordControl.EditValueProperty, new Binding(@"Value")
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Mode = BindingMode.TwoWay
            });
            // Unlike the icon edit, IsReadOnly is bound directly to the parent flag without
            // inversion.
            editControl.SetBinding(PasswordControl.IsReadOnlyProperty, new Binding(@"ParentViewModel.IsReadOnly"));

            // The base binding runs after this control's own bindings.
            base.SetBinding(editor, property, viewModel, prefix);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Получить имя контрола.
        /// </summary>
        public override string Name
        {
            get { return "PasswordWithConfirmEdit"; }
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
            return entityType.Name == @"Password";
        }

        #endregion
    }
}

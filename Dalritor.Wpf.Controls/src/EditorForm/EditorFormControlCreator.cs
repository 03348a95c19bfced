using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm
{
    /// <summary>
    ///     Обработчик контрола.
    /// </summary>
    public abstract class EditorFormControlCreator
    {
        /// <summary>
        ///     Распредание значения в контрол.
        /// </summary>
        public abstract void SetValue(FrameworkElement editor, object value);

        /// <summary>
        ///     Считывание значения из контрола.
        /// </summary>
        public abstract object GetValue(FrameworkElement editor);

        /// <summary>
        ///     Создание контрола.
        /// </summary>
        /// <param name="viewModel">ВМ для контрола (см. <see cref="EditorLayoutViewModel" />).</param>
        /// <returns>Созданный контрол.</returns>
        public abstract FrameworkElement CreateControl(EditorLayoutViewModel viewModel);

        /// <summary>
        ///     Наименование обработчика (для записи в Xml).
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        ///     Может применяться для данного свойства.
        /// </summary>
        public abstract bool CanUseForProperty(IRuntimePropertyInfo property);

        /// <summary>
        ///     Может применяться для данного типа.
        /// </summary>
        public abstract bool CanUseForType(EntityType entityType);

        #region FrameworkExtension

        /// <summary>
        ///     Создание контрола.
        /// </summary>
        /// <param name="property">Описатель свойства.</param>
        /// <param name="viewModel">ВМ для контрола (см. <see cref="EditorLayoutViewModel" />).</param>
        /// <param name="entity">Редактируемый объект.</param>
        /// <returns>Созданный контрол.</returns>
        public virtual FrameworkElement CreateControl(IRuntimePropertyInfo property, EditorLayoutViewModel viewModel,
            IEntity entity, string prefix = "")
        {
            // Order matters: the data context must be set before the bindings to Value resolve,
            // and values are applied last.
            var editor = CreateControl(viewModel);
            editor.DataContext = viewModel;
            SetProperty(editor, property);
            SetBinding(editor, property, viewModel, prefix);
            SetValue(editor, viewModel, entity, property, prefix);
            return editor;
        }

        /// <summary>
        /// Subclasses that need an initial value override this; the base does nothing.
        /// </summary>
        protected virtual void SetValue(FrameworkElement editor, EditorLayoutViewModel viewModel, IEntity entity,
            IRuntimePropertyInfo property, string prefix)
        {
            //базовая процедура не реализована
        }

        /// <summary>
        ///     Применение свойства.
        /// </summary>
        /// <param name="editor">Контрол для реагаирования на свойство.</param>
        /// <param name="property">Описатель свойства.</param>
        public virtual void SetProperty(FrameworkElement editor, IRuntimePropertyInfo property)
        {
        }

        /// <summary>
        ///     Применение типа.
        /// </summary>
        /// <param name="editor">Контрол для реагаирования на свойство.</param>
        /// <param name="entityType">Описатель свойства.</param>
        public virtual void SetType(FrameworkElement editor, EntityType entityType)
        {
        }

        /// <summary>
        ///     Установка привязок других контролов на данный.
        /// </summary>
        /// <param name="editor">Контрол для реагаирования на свойство.</param>
        /// <param name="property">Описатель свойства.</param>
        /// <param name="viewModel">ВМ для контрола (см. <see cref="EditorLayoutViewModel" />).</param>
        protected virtual void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property,
            EditorLayoutViewModel viewModel, string prefix = "")
        {
            // Only DevExpress editors get the default bindings; other controls are left untouched.
            var edit = editor as BaseEdit;
            if (edit == null)
            {
                return;
            }

            // Writes back to Value on every keystroke instead of on focus loss.
            edit.SetBinding(BaseEdit.EditValueProperty,
                new Binding("Value") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

            // An editor already set read-only stays read-only; otherwise it follows the parent
            // view model's read-only flag.
            if (!(editor.GetValue(BaseEdit.IsReadOnlyProperty) as bool? ?? false))
            {
                editor.SetBinding(BaseEdit.IsReadOnlyProperty, new Binding("ParentViewModel.IsReadOnly"));
            }
        }

        #endregion

        #region CustomMethods

        /// <summary>
        ///     Получить ВМ для генерации.
        /// </summary>
        /// <param name="e">Xml данные об элементе </param>
        /// <param name="parentViewModel">ВМ родитель.</param>
        /// <param name="property">Описатель свойства.</param>
        /// <returns>ВМ элемента.</returns>
        public virtual EditorLayoutViewModel GetEditorLayoutViewModel(LayoutControlReadElementFromXMLEventArgs e,
            BaseLayoutViewModel parentViewModel,
            IRuntimePropertyInfo property, string prefix)
        {
            // The prefix is joined directly with the property name, with no separator.
            return new EditorLayoutViewModel(parentViewModel,
                prefix + property.Name);
        }

        #endregion

        public bool IgnoreItemListMetaProperty { get; set; }
    }
}

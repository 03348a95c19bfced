/*
 * Provides the icon-picker control for properties whose entity type is named Icon. CreateControl
 * makes an IconEdit whose DataContext is the layout view model and whose EditCommand is built from
 * the two services passed to the constructor. SetBinding then ties the control's value two-way to
 * that view model's Value and enables its buttons only while the parent form is not read-only.
 * SetValue and GetValue cast the editor to IconEdit directly.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Editors.IconEditor;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using System.Windows;
using System.Windows.Data;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Core.DataStruct;
using IconEdit = Dalritor.Wpf.Controls.Editors.IconEditor.IconEdit;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    internal class IconEditCreator : EditorFormControlCreator
    {
        /// <summary>
        /// Both services are used only to build a new EditIconCommand for each control created.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IEntityIconTable _entityIconTable;

        public IconEditCreator(IUIApplicationService uiApplicationService, IEntityIconTable entityIconTable)
        {
            _uiApplicationService = uiApplicationService;
            _entityIconTable = entityIconTable;
        }

        /// <summary>
        /// Вернуть значение из контрола
        /// </summary>
        /// <param name="editor"></param>
        /// <returns></returns>
        public override object GetValue(FrameworkElement editor)
        {
            return ((IconEdit)editor).EditValue;
        }

        /// <summary>
        /// Задать контрол для отображения
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            var iconEdit = new IconEdit();

            // Setting DataContext here is what makes the relative paths Value and
            // ParentViewModel.IsReadOnly in SetBinding resolve against this view model.
            iconEdit.DataContext = viewModel;
            iconEdit.EditCommand = new EditIconCommand(_uiApplicationService, _entityIconTable);

            return iconEdit;
        }

        /// <summary>
        /// Установить значение свойства для отображения контролом
        /// </summary>
        /// <param name="editor">Контрол</param>
        /// <param name="value">Значение свойства</param>
        public override void SetValue(FrameworkElement editor, object value)
        {
            ((IconEdit)editor).EditValue = (IEntityIcon)value;
        }

        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property, EditorLayoutViewModel viewModel, string prefix = "")
        {
            // The inverting converter turns an IsReadOnly of true into false, so a read-only form
            // disables the icon buttons while still showing the icon.
            editor.SetBinding(IconEdit.ButtonsIsEnabledProperty, new Binding(@"ParentViewModel.IsReadOnly")
            {
                Converter = new BooleanToInvertedBooleanConverter()
            });

            // TwoWay with PropertyChanged writes a newly picked icon back to Value immediately.
            editor.SetBinding(IconEdit.EditValueProperty, new Binding("Value")
            {
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }

        public override string Name
        {
            get { return "IconEdit"; }
        }

        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }

        public override bool CanUseForType(EntityType entityType)
        {
            return entityType.Name == "Icon";
        }
    }
}

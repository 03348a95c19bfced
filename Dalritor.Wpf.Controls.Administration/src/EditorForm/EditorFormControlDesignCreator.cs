using System.Windows;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;

namespace Dalritor.Wpf.Controls.EditorForm
{
    /// <summary>
    /// Класс обертка для создания редакторов, включает в себя идентификатор редактирования в формах
    /// </summary>
    public class EditorFormControlDesignCreator
    {
        /// <summary>
        ///  Конструктор
        /// </summary>
        public EditorFormControlDesignCreator(EditorFormControlCreator editorFormControlCreator)
        {
            EditorControlCreator = editorFormControlCreator;
        }

        /// <summary>
        ///  Фабричный метод для создания редактора для свойства
        /// </summary>
        public virtual FrameworkElement CreateControl(IRuntimePropertyInfo entityPropertyInfo, EditorLayoutDesignViewModel viewModel)
        {
            // The wrapped creator gets no property info here, so the editor is built without a
            // bound property; the design view model supplies the data instead.
            var editor = EditorControlCreator.CreateControl(null);

            // DataContext is set before SetBinding so that overrides can bind with relative paths
            // against the view model.
            editor.DataContext = viewModel;

            SetBinding(editor, viewModel);

            return editor;
        }

        /// <summary>
        /// Метод, вызываемый фабрикой
        /// </summary>
        protected virtual void SetBinding(FrameworkElement editor, EditorLayoutDesignViewModel viewModel)
        {
        }

        /// <summary>
        /// Идентификатор редактора
        /// </summary>
        public string Name =>
            EditorControlCreator.Name;

        /// <summary>
        /// Обертываемый создатель
        /// </summary>
        public EditorFormControlCreator EditorControlCreator { get; set; }
    }
}

using System.Windows.Input;
using Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    /// <summary>
    /// Представляет модель вида для элемента меню, инициализированного в виде галочки.
    /// </summary>
    public class BarCheckItemLinkViewModel : BarItemLinkViewModel
    {
        #region Fields

        /// <summary>
        /// Стоит ли галочка на данном элементе меню.
        /// </summary>
        private bool _isChecked;

        #endregion

        #region Constructors

        /// <summary>
        /// Создает новый экземпляр класса <see cref="BarCheckItemLinkViewModel"/>.
        /// </summary>
        /// <param name="isChecked">Стоит ли галочка на данном элементе меню.</param>
        public BarCheckItemLinkViewModel(bool isChecked)
        {
            _isChecked = isChecked;
        }

        /// <summary>
        /// Стоит ли галочка на данном элементе меню.
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                SetPropertyValue(ref _isChecked, value, nameof(IsChecked));
                // The command fires only on user-driven changes through this setter; the unchecked
                // command runs when the value is false.
                if (value && Command?.CanExecute(CommandParameter) == true)
                {
                    Command.Execute(CommandParameter);
                }
                else if (!value && UncheckedCommand?.CanExecute(UncheckedCommandParameter) == true)
                {
                    UncheckedCommand.Execute(UncheckedCommandParameter);
                }
            }
        }

        /// <summary>
        /// Changes the check state and raises the change without running either command, so code
        /// can sync the state without side effects.
        /// </summary>
        public void SetIsChecked(bool value)
        {
            SetPropertyValue(ref _isChecked, value, nameof(IsChecked));
        }
        public ICommand UncheckedCommand { get; set; }

        public object UncheckedCommandParameter { get; set; }
        #endregion
    }
}

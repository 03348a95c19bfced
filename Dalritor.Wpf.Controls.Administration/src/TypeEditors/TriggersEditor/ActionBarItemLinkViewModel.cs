using System;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Helpers;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    /// <summary>
    /// Представляет модель вида для выбора типов действий триггеров.
    /// </summary>
    public class ActionBarItemLinkViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Информация о способе создания триггера.
        /// </summary>
        private readonly TriggerActionInfo _type;

        /// <summary>
        /// Определяет, доступен ли элемент.
        /// </summary>
        private readonly Func<bool> _isEnabled;

        #endregion

        #region Constructors

        /// <summary>
        /// Создает новый экземпляр класса <see cref="ActionBarItemLinkViewModel"/>.
        /// </summary>
        /// <param name="type">Информация о способе создания триггера.</param>
        /// <param name="addTriggerCommand">Инициализируемая команда.</param>
        /// <param name="isEnabled">Определяет, доступен ли элемент.</param>
        public ActionBarItemLinkViewModel(TriggerActionInfo type, RelayCommand addTriggerCommand, Func<bool> isEnabled)
        {
            // The command, its parameter and the images are fixed at construction; only Enabled
            // can change afterwards.
            _type = type;
            _isEnabled = isEnabled;
            Command = addTriggerCommand;
            DisplayName = _type.DisplayName;
            CommandParameter = _type.Type;
            // Icons are loaded by the naming rule IconName plus _16 or _32, so both files must
            // exist for every registered action type.
            Glyph = ImageResourceHelper.GetImage($"Image/new_dalritor/{_type.IconName}_16.png", "Dalritor.Common.Resource").GetFreezed();
            LargeGlyph = ImageResourceHelper.GetImage($"Image/new_dalritor/{_type.IconName}_32.png", "Dalritor.Common.Resource").GetFreezed();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Отображаемое имя.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Инициализируемая команда.
        /// </summary>
        public RelayCommand Command { get; }

        /// <summary>
        /// Значение, передаваемое в команду при её выполнении.
        /// </summary>
        public string CommandParameter { get; }

        /// <summary>
        /// Маленькое изображение.
        /// </summary>
        public System.Windows.Media.ImageSource Glyph { get; }

        /// <summary>
        /// Большое изображение.
        /// </summary>
        public System.Windows.Media.ImageSource LargeGlyph { get; }

        /// <summary>
        /// Определяет, доступен ли элемент.
        /// </summary>
        public bool Enabled => _isEnabled();

        #endregion

        #region Methods
        /// <summary>
        /// Вызывает событие изменения значения <see cref="Enabled"/>.
        /// </summary>
        public void NotifyEnabledCahnged()
        {
            OnPropertyChanged(nameof(Enabled));
        }
        #endregion
    }
}

using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Helpers;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    /// <summary>
    /// Модель для добавления триггера в редактор триггеров.
    /// </summary>
    public class TriggerBarItemLinkViewModel : ViewModelBase
    {
        private readonly TriggerInfo _type;

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="TriggerBarItemLinkViewModel"/>.
        /// </summary>
        /// <param name="type">Тип триггера.</param>
        /// <param name="addTriggerCommand">Команда для добавления триггера.</param>
        public TriggerBarItemLinkViewModel(TriggerInfo type, RelayCommand addTriggerCommand)
        {
            _type = type;
            Command = addTriggerCommand;
            DisplayName = _type.DisplayName;
            // The command receives the trigger type as its parameter, so a single add command
            // serves every toolbar item.
            CommandParameter = _type.Type;
            // The icons are found by naming convention: the icon name followed by a _16 or _32
            // size suffix.
            Glyph = ImageResourceHelper.GetImage($"Image/new_dalritor/{_type.IconName}_16.png", "Dalritor.Common.Resource").GetFreezed();
            LargeGlyph = ImageResourceHelper.GetImage($"Image/new_dalritor/{_type.IconName}_32.png", "Dalritor.Common.Resource").GetFreezed();
        }

        /// <summary>
        /// Имя для отображения типа триггера.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Команда для добавления триггера.
        /// </summary>
        public RelayCommand Command { get; }

        /// <summary>
        /// Тип триггера.
        /// </summary>
        public string CommandParameter { get; }

        /// <summary>
        /// 16x16 иконка для отображения типа триггера.
        /// </summary>
        public ImageSource Glyph { get; }

        /// <summary>
        /// 32x32 иконка для отображения типа триггера.
        /// </summary>
        public ImageSource LargeGlyph { get; }

        /// <summary>
        /// Возвращает или задает значение определяющее доступен ли для добавления этот триггер.
        /// </summary>
        public bool Enabled => true;
    }
}

using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.EditorForm.ViewModels
{
    /// <summary>
    ///     Представляет базовую модель отображения, предполагающуя выбор сущности из источника
    /// </summary>
    public abstract class BaseEntitiesEditorViewModel : EditorLayoutViewModel, ISelectFromEntitiesSourceViewModel
    {
        /// <summary>
        /// Base for editors that pick records from a source; options here are read by the pick
        /// dialogs and the grid.
        /// </summary>
        protected BaseEntitiesEditorViewModel(BaseLayoutViewModel parentViewModel, string propertyName)
            : base(parentViewModel, propertyName)
        {}

        /// <summary>
        ///     Возможность добавить
        /// </summary>
        public bool ShowAdd { get; set; }

        /// <summary>
        ///     Возможность перезагрузить
        /// </summary>
        public bool ShowRefresh { get; set; }

        /// <summary>
        ///     Наименование представления списка
        /// </summary>
        public string ListViewSettingsName { get; set; }

        /// <summary>
        ///     Загружать немедленно
        /// </summary>
        public bool LoadImmediately { get; set; }

        /// <summary>
        /// Passed to the pick dialog as the option to show only the display property.
        /// </summary>
        public bool ShowOnlyDisplayProperty { get; set; }

        /// <summary>
        ///     Отображать в отдельном окне
        /// </summary>
        public bool ShowInWindow { get; set; }

        /// <summary>
        /// Passed with DisplayProperty to each EntityViewModel and to the pick dialog.
        /// </summary>
        public IRuntimePropertyInfo ParentProperty { get; set; }

        public IRuntimePropertyInfo DisplayProperty { get; set; }

        public RelayCommand EditOrViewCommand { get; protected set; }
        public RelayCommand RefreshCommand { get; protected set; }
        public RelayCommand AddCommand { get; protected set; }

        public RelayCommand SelectCommand { get; protected set; }

        /// <summary>
        /// Passed to the pick dialog together with LoadImmediately.
        /// </summary>
        public bool LoadMannualy { get; set; }

        /// <summary>
        /// Kept as text; Top gives its number.
        /// </summary>
        public string DisplayCount { get; set; }

        public int? Top
        {
            get
            {
                int result;
                // Text that is not a whole number, empty or null gives null, read as no limit; for
                // example "50" gives 50 and "abc" gives null.
                return int.TryParse(DisplayCount, out result) ? (int?) result : null;
            }
        }

        /// <summary>
        ///     Отображать кнопку "Очистить"
        /// </summary>
        public bool ShowClear { get; set; } = true;

        /// <summary>
        ///     Отображать кнопку "Редактировать"
        /// </summary>
        public bool ShowEdit { get; set; } = true;

        public bool ShowSettings { get; set; }

        /// <summary>
        ///     Возможность поиска в таблице
        /// </summary>
        public bool SearchEnabled { get; set; } = true;

        /// <summary>
        ///     Возможность асинхронной загрузки
        /// </summary>
        public bool LoadAsync { get; set; } = true;

        /// <summary>
        ///     Модель табличной части
        /// </summary>
        public SimpleEntitiesGridViewModel GridViewModel { get; set; }
    }
}

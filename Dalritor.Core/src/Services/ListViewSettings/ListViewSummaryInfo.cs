using System;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.ListViews.DxEnums;

namespace Dalritor.Core.Services.ListViewSettings
{
    /// <summary>
    /// Информация о настройках Сводных строк и столбцов для представления типа <see cref="ListViewType.GridView"/>
    /// </summary>
    [Serializable]
    public class ListViewSummaryInfo
    {
        /// <summary>
        /// Имя колонки
        /// </summary>
        public string FieldName
        {
            // Name of the grid column whose values this summary aggregates.
            get;
            set;
        }

        /// <summary>
        /// Тип Сводных итогов
        /// </summary>
        public ListViewSummaryType SummaryType
        {
            get;
            set;
        }


        /// <summary>
        /// Формат
        /// </summary>
        public string DisplayFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Отображать сводную итоговую строку/столбец
        /// </summary>
        public bool Visible
        {
            // When false the summary settings are kept but the summary row or column is not shown.
            get;
            set;
        }

        /// <summary>
        /// В какой колонке показывать итоги для строк
        /// </summary>
        public string ShowInColumn
        {
            // Column in which the row totals are displayed; it may differ from FieldName.
            get;
            set;
        }


        /// <summary>
        /// Идентификатор колонки, к которой будет привязан столбец с итогами
        /// </summary>
        public string ShowInGroupColumnFooter
        {
            get;
            set;
        }
    }
}

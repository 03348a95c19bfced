/*
 * Serializable record of one grid column's saved settings: the property it shows, its place in
 * rows and bands, its width limits, and its own grouping, filtering, sorting and merge options.
 * Nullable flags let a column leave an option unset. The plain bool and int fields always carry a
 * concrete value.
 */
using System;
using System.Xml.Serialization;
using Dalritor.Core.DataStruct.ListViews.DxEnums;

namespace Dalritor.Core.Services.ListViewSettings
{
    [Serializable]
    public class ListViewPropertyInfo
    {
        public ListViewPropertyInfo()
        {
        }

        public string Name { get; set; }

        public int VisibleIndex { get; set; }

        public int GridRow { get; set; }

        /// <summary>
        /// This flag works together with CalcExpression and CalcExpressionResultTypeName, which
        /// keep the expression and its result type name as plain strings so they serialize.
        /// </summary>
        public bool IsCalculated { get; set; }

        public string CalcExpression { get; set; }

        public string CalcExpressionResultTypeName { get; set; }

        /// <summary>
        /// Links the column to a band by that band's Id string, the same key ListViewBandInfo uses
        /// for its own ParentBandId.
        /// </summary>
        public string ParentBandId { get; set; }

        /// <summary>
        /// XmlIgnore keeps this property out of XmlSerializer output, so it is never saved and
        /// comes back null after XML deserialization.
        /// </summary>
        [XmlIgnore]
        public string PropertyTypeName { get; set; }


        // Перемещение колонок
        public bool? AllowMoving { get; set; }

        // Изменение размера колнки
        public bool? AllowResizing { get; set; }

        public bool FixedWidth { get; set; }

        public double MinWidth { get; set; }

        public double Width { get; set; }

        public int Fixed { get; set; }

        public bool? AllowBestFit { get; set; }

        public int BestFitArea { get; set; }

        public int BestFitMode { get; set; }

        public string Header { get; set; }


        // Группировка
        public int GroupIndex { get; set; }

        public bool? AllowGrouping { get; set; }

        public int GroupInterval { get; set; }

        // Фильтрация

        public bool? AllowColumnFiltering { get; set; }

        public bool AllowAutoFilter { get; set; }

        public bool ImmediateUpdateAutoFilter { get; set; }

        public int AutoFilterCondition { get; set; }
        

        public int FilterPopupMode { get; set; }

        public bool ImmediateUpdateColumnFilter { get; set; }


        // Сортировка

        public bool? AllowSorting { get; set; }

        public SortOrder SortOrder { get; set; }

        public int SortIndex { get; set; }



        /// <summary>
        /// Разрешить объединение строк
        /// </summary>
        public bool AllowCellMerge { get; set; }
        
        
        // Составной фильтр

        /// <summary>
        /// Разрешить фильтрацию на сервере
        /// </summary>
        public bool AllowServerFiltering { get; set; }
    }
}

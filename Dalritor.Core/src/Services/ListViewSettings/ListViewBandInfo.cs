/*
 * Serializable record of one column band's saved layout: its identity, parent band, position,
 * size, header and its own switches for moving and resizing.
 */
using System;

namespace Dalritor.Core.Services.ListViewSettings
{
    /// <summary>
    /// Класс сохраняемых настроек группы колонок
    /// </summary>
    [Serializable]
    public class ListViewBandInfo
    {
        public ListViewBandInfo()
        {
        }

        public string Id { get; set; }

        public string ParentBandId { get; set; }

        public int VisibleIndex { get; set; }

        public int GridRow { get; set; }

        /// <summary>
        /// Nullable, so a band can leave moving or resizing unset instead of forcing true or false.
        /// </summary>
        public bool? AllowMoving { get; set; }

        public bool? AllowResizing { get; set; }

        public double MinWidth { get; set; }

        public double Width { get; set; }

        public string Header { get; set; }
    }
}

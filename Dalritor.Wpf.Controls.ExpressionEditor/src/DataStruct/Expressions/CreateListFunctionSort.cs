using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    /// <summary>
    ///  класс с информацией о свойстве, по которму выполняется сортировка и порядком сортировки.
    /// </summary>
    public class CreateListFunctionSort
    {
        /// <summary>
        /// Hidden from property grids. The grid shows DisplayPropertyInfo instead.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public CombinedEntityPropertyInfo PropertyInfo { get; set; }

        [LocalizedDisplayName("ExpressReport_PropertyName")]
        public string DisplayPropertyInfo { get { return PropertyInfo.Caption; } }

        /// <summary>
        /// The grid draws -1 as a down arrow and any other value as an up arrow. Clicking the cell
        /// negates the value.
        /// </summary>
        [LocalizedDisplayName("ExpressReport_Order")]
        public int Order { get; set; }
    }
}

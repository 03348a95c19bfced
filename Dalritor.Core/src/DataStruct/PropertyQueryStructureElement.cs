using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Представляет информацию о простом объекте.
    /// 
    /// Объект (например, класс или объект, расчет и пр.),
    /// т.е. экземпляр объекта указанного типа или множество экземпляров объекта указанного типа
    /// 
    /// в зависимости от типа отношения
    /// </summary>
    public class PropertyQueryStructureElement : BaseQueryStructureElement
    {
        #region constructors
        public PropertyQueryStructureElement(IRuntimePropertyInfo property)
        {
            Property = property;
        }
        #endregion constructors

        #region properties
        public IRuntimePropertyInfo Property { get; }

        /// <summary>
        /// Reports the type the property refers to, so the properties of this node are looked up on
        /// the referenced object.
        /// </summary>
        public override EntityType Type => Property.GetDataType();
        #endregion properties
    }
}

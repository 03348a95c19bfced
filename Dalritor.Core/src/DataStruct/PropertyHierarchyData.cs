/*
 * Holds the settings for one property of a hierarchy: which property of an entity type, its sort
 * mode, the text shown for empty values, a sort property name and an icon id.
 * System.ComponentModel's Browsable(false) hides the raw members from property grids, while the
 * localized display names label the editable ones.
 */
using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Editors.Expressions;
using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Представляет настройки для конкретного свойства классификатора
    /// </summary>
    public class PropertyHierarchyData
    {
        private readonly IExpressionConverter _expressionConverter;

        public PropertyHierarchyData(EntityType entityType, string propertyName, SortType isSortAscending, string emptyValue, string sortPropertyName, int? iconId, IExpressionConverter expressionConverter)
        {
            _expressionConverter = expressionConverter;
            EntityType = entityType;
            PropertyName = propertyName;
            Sort = isSortAscending;
            EmptyValue = emptyValue;
            SortPropertyName = sortPropertyName;
            IconId = iconId;
        }
        [Browsable(false)]
        private EntityType EntityType { get; }
        [Browsable(false)]
        public string PropertyName { get; }
        /// <summary>
        /// Converts the stored system expression to its display form in the context of EntityType,
        /// typed by the property's own type; it is recomputed on each read and needs PropertyName
        /// to resolve on EntityType.
        /// </summary>
        [LocalizedDisplayName("PropertyHierarchy_Property")]
        public string DisplayPropertyName => _expressionConverter.ExpressionSystemToDisplay(
            PropertyName, new EntityTypeContext(EntityType),
            ExpressionType.EntityType(EntityType.GetProperty(PropertyName).PropertyType));
        [LocalizedDisplayName("PropertyHierarchy_Sort")]
        public SortType Sort { get; set; }
        [LocalizedDisplayName("PropertyHierarchy_EmptyValue")]
        public string EmptyValue { get; set; }
        [LocalizedDisplayName("PropertyHierarchy_SortProperty")]
        public string SortPropertyName { get; set; }
        [Browsable(false)]
        public int? IconId { get; set; }
        [Browsable(false)]
        public IRuntimePropertyInfo Property => EntityType.GetProperty(PropertyName);

        /// <summary>
        /// Lets any list that calls ToString show the display name.
        /// </summary>
        public override string ToString()
        {
            return DisplayPropertyName;
        }

        public override int GetHashCode()
        {
            // Multiplication binds before XOR, so this is (type name hash * 397) ^ property name
            // hash; both EntityType.Name and PropertyName must be non-null.
            return EntityType.Name.GetHashCode() * 397 ^ PropertyName.GetHashCode();
        }

        /// <summary>
        /// None is 0, so a default SortType value means no sorting.
        /// </summary>
        public enum SortType
        {
            [LocalizedDescription("SortType_None", true)]
            None = 0,
            [LocalizedDescription("SortType_Ascending", true)]
            Ascending = 1,
            [LocalizedDescription("SortType_Descending", true)]
            Descending = 2
        }
    }
}

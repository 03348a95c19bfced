/*
 * Declares several small enums and the IObjectMetaPropertyProvider contract for reading, writing
 * and clearing meta values keyed by DependencyMetaProperty. StringPatternType and CalculationType
 * carry LocalizedDescription attributes whose first argument equals the member name.
 */
using System.ComponentModel.DataAnnotations;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.Editors;

namespace Dalritor.Core.DataStruct.Meta {
    public enum StringPatternType
    {
        [LocalizedDescription("Pattern", true)]
        Pattern,
        [LocalizedDescription("Expression",true)]
        Expression
    }
    

    /// <summary>
    /// The three members take the implicit values 0, 1 and 2, so reordering them changes their
    /// numeric values.
    /// </summary>
    public enum ArrayOption {
        CellForProperty,
        CellForItem,
        CellForSubProperty

    }



    /// <summary>
    /// Values start at 1, so a default-initialized CalculationType holds 0, which matches neither
    /// named member.
    /// </summary>
    public enum CalculationType {
        /// <summary>
        /// При сохранении объекта
        /// </summary>
        [LocalizedDescription("WithServer", true)]
        OnSave = 1,
        /// <summary>
        /// При открытии объекта для редактирования
        /// </summary>
        [LocalizedDescription("WithClient", true)]
        OnRead = 2 
    }

    public enum ExportObjectSet {
        All, Selected, Filtered
    }

    /// <summary>
    /// Values pass in and out as object, so callers cast the results of GetMetaValue and
    /// GetParentMetaValue themselves; the longer overloads add the localized and canInheritFromBase
    /// flags.
    /// </summary>
    public interface IObjectMetaPropertyProvider {
        void SetMetaValue(DependencyMetaProperty metaProperty, object value);
        void SetMetaValue(DependencyMetaProperty metaProperty, object value, bool localized);
        object GetMetaValue(DependencyMetaProperty metaProperty);
        object GetMetaValue(DependencyMetaProperty metaProperty, bool localized, bool canInheritFromBase);
        object GetParentMetaValue(DependencyMetaProperty metaProperty, bool localized);
        void ClearMetaValue(DependencyMetaProperty metaProperty);

        /// <summary>
        /// Returns a CustomModel IModel, the same type that IDataStructService.GetModel returns.
        /// </summary>
        Dalritor.Core.DataStruct.CustomModel.IModel GetModel();
    }
}

using System;
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.Security;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.Design;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.EditorForm
{
    /// <summary>
    /// Builds and binds form designer elements, and keeps registries of item and control design
    /// creators.
    /// </summary>
    public interface IDesignerEntityFormService
    {
        /// <summary>
        /// set grid properties and binding  from grid design
        /// </summary>
        void SetGridDesignBindings(EntitiesGridDesign grid);

        /// <summary>
        /// set layout group properties and binding  from group design
        /// </summary>
        void SetLayoutGroupDesignBindings(LayoutGroup mainContainer);

        /// <summary>
        /// set item properties and binding  from group design
        /// </summary>
        void SetLayoutItemDesignBindings(LayoutItem item);

        /// <summary>
        /// Метод возвращает вкладку с параметрами сущностей для редактирования  в дизайнере
        /// </summary>
        LayoutGroup GetEntityFormForDesign(EntityType entityType, Func<IRuntimePropertyInfo, bool> customPropertyFilter);

        /// <summary>
        /// метод возвращает в дизайнере все доступные для сущности элементы(группы, вкладки, контролы, сетки, 
        /// вкладки из дос) рекурсивно по всходяшей.
        /// если передается строка entityPropertyName - только при создании формы
        /// </summary>
        List<LayoutItem> GetAllAvailableLayoutItemsWithStandardControlsDesignForType(EntityType entityType, string entityPropertyName = "", string entityPropertyCaption = "");


        /// <summary>
        /// Returns every registered item creator.
        /// </summary>
        List<EditorFormItemDesignCreator> GetAllEditorFormItemCreators();

        /// <summary>
        /// Finds the registered item creator whose prefix matches the given element name.
        /// </summary>
        EditorFormItemDesignCreator GetRegisteredItemForPrefix(string elementName);

        void RegisterItem(EditorFormItemDesignCreator creator);

        /// <summary>
        /// Returns the design creator registered for the given runtime control creator.
        /// </summary>
        EditorFormControlDesignCreator GetRegisteredCreatorsForType(EditorFormControlCreator creator);

        void RegisterCreator(EditorFormControlDesignCreator designcreator);
    }
}

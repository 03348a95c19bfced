/*
 * Builds DevExpress LayoutControl editor forms for an entity, either a named custom form or the
 * standard one. It also builds EntityEditControlViewModel instances, visualizes an entity from an
 * IEntityCommandContext, and shows entity selection from a repository.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm
{
	public interface IEditorFormFactory
	{
		/// <summary>
		/// isReadOnly defaults to false and customEditorForm to null; GetStandardEditorForm takes
		/// no customEditorForm.
		/// </summary>
		LayoutControl GetEditorForm(IEntity entity, IRefreshableControl parentControl, bool isReadOnly = false, string customEditorForm = null);


		/// <summary>
		/// needValidation and needSave both default to true, so the view model validates and saves
		/// unless the caller turns these off.
		/// </summary>
		EntityEditControlViewModel GetEditorViewModel(IEntity entity, string controlName, string title, IRefreshableControl parentControl, LayoutControlViewModel childViewModel, FormDataType formType, bool needValidation = true, bool needSave = true);

		/// <summary>
		/// Same signature as IEntityCommandFactory.VisualizeEntity.
		/// </summary>
		bool VisualizeEntity(IEntityCommandContext entityContext, bool allowEdit, IEntity entity);

		/// <summary>
		/// Unlike IEntityCommandFactory.SelectEntitiesFromList, this also takes loadManually,
		/// showSettings and loadImmediately and returns an EntitySelection rather than a plain
		/// list.
		/// </summary>
		EntitySelection SelectEntitiesFromList(IEntitiesRepository<IEntity> entitiesRepository, MultiSelectMode selectMode, IEnumerable<IEntity> selectedValues, IRuntimePropertyInfo displayProperty, IRuntimePropertyInfo parentPropertyInfo, bool showOnlyDisplayProperty, bool searchEnabled,
			bool loadManually, bool showSettings, bool loadImmediately, string customTitle = null);

		LayoutControl GetStandardEditorForm(IEntity entity, IRefreshableControl parentControl, bool isReadOnly = false);
	}
}

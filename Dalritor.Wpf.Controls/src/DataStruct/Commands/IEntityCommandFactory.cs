/*
 * Declares the operations the UI runs on entities. Visualizing, viewing, adding and editing go
 * through an IEntityCommandContext, and entities can be selected from a repository. It also covers
 * logs and revisions, edit and view permission checks, removal, and rights editing.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Wpf.Controls.Commands.Security;

namespace Dalritor.Wpf.Controls.DataStruct.Commands
{
	public interface IEntityCommandFactory
	{
		bool VisualizeEntity(IEntityCommandContext entityContext, bool allowEdit, IEntity entity);

		/// <summary>
		/// Returns the chosen entities directly, using a MultiSelectMode from the DevExpress grid,
		/// with optional display and parent properties for the list.
		/// </summary>
		IEnumerable<IEntity> SelectEntitiesFromList(IEntitiesRepository<IEntity> entitiesRepository, MultiSelectMode selectMode, IEnumerable<IEntity> selectedValues, IRuntimePropertyInfo displayProperty, IRuntimePropertyInfo parentPropertyInfo, bool showOnlyDisplayProperty, bool searchEnabled, string customTitle = null);
		void ShowEntityLog(IEntity entity);
		void ShowRevisions(IEntity entity);
		bool CanEditEntity(IEntity entity);
		bool CanViewEntity(IEntity entity);
		bool EntityEdit(IEntityCommandContext context);
		bool AddEntity(IEntityCommandContext context);
		void RemoveEntities(IEnumerable<IEntity> context);
		/// <summary>
		/// Remove returns a bool and takes an optional removeAction, while RemoveEntities returns
		/// nothing.
		/// </summary>
		bool Remove(IEnumerable<IEntity> context, System.Action removeAction = null);
		bool ViewEntity(IEntityCommandContext context);
		void EditRights(EditRightCommandContext contextObject);
	}
}

/*
 * Abstract view model that exposes the wrapped entity type's Id as the system number in the
 * property grid's system-information category; assignments to it are ignored.
 */
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.DataStruct;
using System.ComponentModel;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor {
	public abstract class EntityTypeViewModel : EntityMemberInfoViewModel {

		private readonly EntityType _entityType;

		public EntityTypeViewModel(EntityType entityType) : base(entityType) {
			_entityType = entityType;
		}

		/// <summary>
		/// The empty setter throws away edits from the grid, so the shown value is always
		/// _entityType.Id.
		/// </summary>
		[Category("Системная информация"), DisplayName("Системный номер")]
		[PropertyGridEditor(TemplateKey = "EntityTypeId")]
		public int EntityTypeId {
			get {
				return _entityType.Id;
			}

			// ReSharper disable once UnusedParameter.Global
			set { }
		}
	}
}

using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataTree;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
	/// <summary>
	/// Row of the list view editor's preview grid. The parent row is read from a property named on
	/// the entity (a preview entity has no model property for it), and a calculated column shows a
	/// sample value of its result type.
	/// </summary>
	public class PreviewEntityViewModel : EntityViewModel
	{
		private readonly string _parentPropertyName;

		public PreviewEntityViewModel(IEntity entity, ListViewSettingsEditorFormVm parentViewModel, IRuntimePropertyInfo displayProperty, string parentPropertyName)
			: base(entity, displayProperty)
		{
			ParentViewModel = parentViewModel;
			_parentPropertyName = parentPropertyName;
		}

		/// <summary>
		/// The editor whose grid shows this row.
		/// </summary>
		public ListViewSettingsEditorFormVm ParentViewModel { get; set; }

		public override IUniqueIdentifier ParentUid =>
			string.IsNullOrEmpty(_parentPropertyName) ? null : (Entity[_parentPropertyName] as IEntity)?.UID;

		public override object this[string name]
		{
			get
			{
				var calculatedColumn = ParentViewModel?.ColumnsSource.FirstOrDefault(column => column.IsCalculated && column.FieldName == name);
				var previewEntity = Entity as PreviewEntity;
				if (calculatedColumn?.DataType != null && previewEntity != null)
				{
					return previewEntity.GetTestValueForType(calculatedColumn.DataType);
				}
				return base[name];
			}
			set { base[name] = value; }
		}
	}
}

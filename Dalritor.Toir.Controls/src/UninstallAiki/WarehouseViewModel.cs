/*
 * Read-only row for a Warehouse in the uninstall form's warehouse list; every value is read from
 * the entity once in the constructor, so later entity changes are not reflected.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Entities;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.UninstallAiki
{
	public class WarehouseViewModel : ViewModelBase
	{
		private readonly Warehouse _entity;
		private readonly string _name;
		private readonly string _code;
		private readonly string _assignement;
		private readonly string _parent;

		public WarehouseViewModel(Warehouse model)
		{
			_entity = model;
			_name = model.Name;
			_code = model.Kod;
			_assignement = model.Naznachenie;
			// A missing parent shows the placeholder text instead of an empty cell.
			_parent = model.Parent == null ? "(нет значения)" : model.Parent.GetPresentationString();
		}

		public string Name => _name;

		public string Code => _code;

		public Warehouse Entity => _entity;

		public string Assignement => _assignement;

		public string Parent => _parent;
	}
}

/*
 * Wraps one BaseOrgStructureElement for list display; its Name is copied once into DisplayName,
 * which ToString returns.
 */
using Dalritor.Wpf.Controls.Core;
using Dalritor.Toir.Entities.OrgStructure;

namespace Dalritor.Toir.Controls.EditDetailStructure.EditWorkSets
{
	/// <summary>
	/// Организация.
	/// </summary>
	public class OrganizationViewModel : ViewModelBase
	{
		
		public Entities.OrgStructure.BaseOrgStructureElement Organization { get; }

		public OrganizationViewModel(BaseOrgStructureElement organization)
		{
			Organization = organization;
			// Passing a null organization throws NullReferenceException here.
			DisplayName = organization.Name;
		}

		public string DisplayName { get; }

		public override string ToString() => this.DisplayName;
	}
}

using System;

namespace Dalritor.Core.Restriction
{
	/// <summary>
	/// Checks license restrictions and reports when the license ends.
	/// </summary>
	public interface ICheckRestrictionsService
	{
		/// <summary>
		/// Вызывается при регистрации клиента и заполняет кэш классов-оболочек ограничений
		/// </summary>
		void CheckRestrictions();

		/// <summary>
		/// Дата окончания действия лиценции
		/// </summary>
		DateTime GetLicenseRestrictionInfo();
	}
}

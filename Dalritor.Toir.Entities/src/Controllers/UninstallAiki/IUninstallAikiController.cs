/*
 * Drives the removal of an array of structure elements to a chosen warehouse. It lists warehouses,
 * a title, the earliest allowed date and the documents for an aircraft. Uninstall then returns
 * bool and reports error strings through an out parameter.
 */
using Dalritor.Toir.Entities.ToirObjectStructure;
using System;
using System.Collections.Generic;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.Dictionary;

namespace Dalritor.Toir.Entities.Controllers.UninstallAiki
{
	public interface IUninstallAikiController
	{
		IEnumerable<Warehouse> GetWarehousesModel();

		bool Uninstall(BaseElementOfRealToirObjectStructure[] aikiToUninstall, Warehouse warehouse, DateTime actionDate, string inventoryNumber,
			string cause, BaseDocument document, Klassifikator_sobitij eventCode, StateClassifier currentAikiState, out IEnumerable<string> errors);

		string GetTitle(BaseElementOfRealToirObjectStructure[] aikiToUninstall);

		DateTime GetMinimumActionDateTime(BaseElementOfRealToirObjectStructure[] aikiToUninstall);

		IEnumerable<KartochkaAktaSnyatiyaUstanovki> GetDocumentsForUninstall(Aircraft aircraft);
	}
}

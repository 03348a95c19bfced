/*
 * Drives the installation of one structure element. It supplies a title, a date window whose
 * minimum depends on the element and whose maximum takes no argument, the candidate documents for
 * an aircraft, and the available places on a target aircraft. The caller's choices from these are
 * then passed to Install.
 */
using System;
using System.Collections.Generic;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Logic;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers.InstallAiki
{
	public interface IInstallAikiController
	{
		/// <summary>
		/// Receives the chosen place, date, inventory number, cause, document, event code and
		/// current state, and returns nothing.
		/// </summary>
		void Install(BaseElementOfRealToirObjectStructure aikiToInstall, SimplePlaceForDetail placement,
			DateTime actionDateTime, string inventoryNumber, string cause, BaseDocument document,
			Klassifikator_sobitij eventCode, StateClassifier currentAikiState);

		string GetTitle(BaseElementOfRealToirObjectStructure aikiToInstall);

		DateTime GetMinimumActionDateTime(BaseElementOfRealToirObjectStructure aikiToInstall);

		DateTime GetMaximumActionDateTime();

		IEnumerable<KartochkaAktaSnyatiyaUstanovki> GetDocumentsForInstall(Aircraft aircraft);

		IEnumerable<PlaceForDetail> GetAvailablePlaces(BaseElementOfRealToirObjectStructure aikiToInstall,
			Aircraft targetAircraft);
	}
}

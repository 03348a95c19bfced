/*
 * Groups the user-facing commands over aircraft and Aiki. They cover creating, installing,
 * removing, moving, exchanging, specifying and deleting Aiki, editing detail structure, initial
 * discharges and resources, and creating, editing, delivering, reverting and reworking Spravka
 * certificates, along with planning and a duplicate check. Most members return void, so their
 * results show only through side effects. SpecifyAikiV2, EditDetailStructure and
 * EditInitialDischarges are the only members that return bool to the caller. Operations on several
 * elements take an IEnumerable, while the install and exchange commands take a single element.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.ToirObjectStructure;
using System;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Commands
{
	public interface IGuiAircraftCommands
	{
		#region Работа с АИКИ

		void CreateAiki(Warehouse warehouse);

		void SpecifyAircraftV2(Aircraft aircraft);

		void InstallAiki(BaseElementOfRealToirObjectStructure aiki);

		void InstallAikiOnAiki(BaseElementOfRealToirObjectStructure aiki);

		/// <summary>
		/// UninstallAiki, UninstallAikiFromAiki, MoveAikiToWarehouse and DeleteAikis each accept a
		/// group, so one call can act on several elements at once.
		/// </summary>
		void UninstallAiki(IEnumerable<BaseElementOfRealToirObjectStructure> aikiGroup);

		void UninstallAikiFromAiki(IEnumerable<BaseElementOfRealToirObjectStructure> aikiGroup);

		void MoveAikiToWarehouse(IEnumerable<BaseElementOfRealToirObjectStructure> aikiGroup);

		void ExchangeAiki(BaseElementOfRealToirObjectStructure aiki);

		bool SpecifyAikiV2(BaseElementOfRealToirObjectStructure aiki);

		void SpecifyAircraftGsm(Aircraft aircraft);

		bool EditDetailStructure(BaseRealToirObject toirObject);

		/// <summary>
		/// Takes a MovementHistory along with the object. actualDate is optional and is null when
		/// the caller omits it.
		/// </summary>
		bool EditInitialDischarges(BaseRealToirObject toirObject, MovementHistory movementHistory, DateTime? actualDate = null);

		void ProlongResources(BaseRealToirObject toirObject);

		void EditStandardDetailStructure(BaseStandardToirObject standardToirObject);

		void FinalizeSpecification(BaseRealToirObject toirObject);

		void EditRecordingStartDate(BaseRealToirObject toirObject);

		void RevertAikiMovementHistory(BaseElementOfRealToirObjectStructure aiki);

		void DeleteAikis(IEnumerable<BaseElementOfRealToirObjectStructure> aikis);

		void RecalculateStandardToirStructure();

		void DeleteAikiMovementHistory(MovementHistory history);
		#endregion

		#region Работа со структурой

        void CheckCompletness(BaseRealToirObject aiki);

		void CheckStandardCompletness(BaseStandardToirObject standardToirObject);

		#endregion

		#region Работа со справками

		void EditStandardCertificate(SpravkaTipovaya standardCertificate);

		void CreateCertificate(Aircraft aircraft, SpravkaTipovaya standardCertificate);

		void EditCertificate(Spravka certificate);

		void ViewCertificate(Spravka certificate);

		/// <summary>
		/// startDate may be null and consoleMode must always be passed, so the same delivery call
		/// serves both settings of that flag.
		/// </summary>
		void FullCertificatesDeliver(
			DateTime? startDate,
			bool consoleMode);

		/// <summary>
		/// Unlike FullCertificatesDeliver, this takes neither a start date nor a mode from the
		/// caller.
		/// </summary>
		void FullCertificatesDeliverWithStartDateChoosingUI();

		/// <summary>
		/// Takes the same inputs as FullCertificatesDeliver plus an aircraftNameFilter string.
		/// </summary>
		void TestFullCertificatesDeliverOnCertainAircraft(
			DateTime? startDate,
			bool consoleMode,
			string aircraftNameFilter);
		#endregion

		#region Статические операции(перед запуском пакетной генерации справок)

		void CreateStandardCertificate(StandardAircraftModification aircraftModification);

        void DeliverCertificate(Spravka certificate);  
        
        void RevertCertificate(Spravka certificate);        
        
        void SendCertificateToRework(Spravka certificate);
        #endregion

		#region Планирование

		/// <summary>
		/// toirObjects defaults to null, so the command can be called with no argument at all.
		/// </summary>
		void AutomaticPlanningNew(IEnumerable<AnyToirObject> toirObjects = null);

		#endregion

		#region Обслуживание

		void GetStandardDetailDuplicates();

		#endregion
	}
}

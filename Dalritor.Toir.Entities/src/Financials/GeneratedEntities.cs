/*
 * Declares enums in three namespaces: accounting period stages and finance operation kinds, log
 * actions and their stages, and specificator node kinds. Each member carries an explicit number,
 * so reordering lines keeps the numbers, while changing a number alters the result of every cast
 * to or from int.
 */
using Dalritor.Toir.Entities.Logic;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Entities.FlexibleResource;

using System;

using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Toir.Entities.Log;

using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers;
using Dalritor.Toir.Entities.Controllers.AutomaticNewPlanning;
using Dalritor.Toir.Entities.Controllers.BaseElementOfRealToirObjectStructureList;
using Dalritor.Toir.Entities.Controllers.CertificateListViewer;
using Dalritor.Toir.Entities.Controllers.EditCountersAndResources;
using Dalritor.Toir.Entities.Controllers.EditDetailStructure;
using Dalritor.Toir.Entities.Controllers.Financials;
using Dalritor.Toir.Entities.Controllers.InitialDetailDischargeEditor;
using Dalritor.Toir.Entities.Controllers.InitialDischargeViewer;
using Dalritor.Toir.Entities.Controllers.InstallAiki;
using Dalritor.Toir.Entities.Controllers.InteractivePlans;
using Dalritor.Toir.Entities.Controllers.ResourcesAccountingCard;
using Dalritor.Toir.Entities.Controllers.SelectStandartCertificate;
using Dalritor.Toir.Entities.Controllers.StandardDetailDuplicates;
using Dalritor.Toir.Entities.Controllers.UninstallAiki;

namespace Dalritor.Toir.Entities.Financials
{
	/// <summary>
	/// Open is 0, so default(AccountingPeriodStages) is Open.
	/// </summary>
	public enum AccountingPeriodStages
	{
		Open = 0,
		Closed = 1
	}


	/// <summary>
	/// Purchase is 0 and is therefore the default value.
	/// </summary>
	public enum FinanceOperationEnum
	{
		Purchase = 0,
		ProlongationNR = 1,
		ProlongationMRR = 2,
		Repair = 3,
		ExploitationBeforeKR = 4
	}
}

namespace Dalritor.Toir.Entities.Log
{
	/// <summary>
	/// Values run without gaps from 0 to 50. C# allows duplicate enum numbers, so a new action must
	/// be given the next free number, 51, to stay distinct.
	/// </summary>
	public enum ToirLogAction
	{
		AircraftSpecification = 0,
		AikiSpecification = 1,
		RealDetailsEdit = 2,
		SpecifyGsm = 3,
		CreateFlyingCertificate = 4,
		DeliverFlyingCertificate = 5,
		RevertFlyingCertificate = 6,
		UninstallAiki = 7,
		InstallAiki = 8,
		ExchangeAiki = 9,
		DeleteAikis = 10,
		CopyResourcesFromStandardToRealDetail = 11,
		RevertAikiMovement = 12,
		ConvertResourceDetailToNonResource = 13,
		ConvertNonResourceDetailToResource = 14,
		RefreshStandardStructure = 15,
		DeleteAikiMovement = 16,
		CheckCompletness = 17,
		CheckStandardCompletness = 18,
		StandardDetailsEdit = 19,
		CountersAndResourcesEdit = 20,
		EditStandardCertificate = 21,
		FinalizeSpecification = 22,
		EditRecordingStartDate = 23,
		CreateCertificate = 24,
		EditCertificate = 25,
		ViewCertificate = 26,
		AddDetails = 27,
		FullCertificatesDeliver = 28,
		InteractivePlanOfTechInspections = 29,
		InteractivePlanSavingData = 30,
		InteractiveProcessPlanning = 31,
		InteractiveProcessPlanningSavingData = 32,
		InitialDischargeEdit = 33,
		ProlongResources = 34,
		DeliverFlexibleCertificate = 35,
		RevertFlexibleCertificate = 36,
		SendCertificateToRework = 37,
		UninstallAikiFromAiki = 38,
		InstallAikiOnAiki = 39,
		AutomaticPlanning = 40,
		ZadaniePlanovoyNarabotkiPoTipamVs = 41,
		ZadaniePlanovoyNarabotkiDlyaVs = 42,
		MoveAikiToWarehouse = 43,
		CreateAiki = 44,
        JoinProcesses = 45,
        InsertChargeOff97AccountReportData = 46,
        DeleteChargeOff97AccountReportData = 47,
        CloseAccountingPeriod = 48,
        OpenAccountingPeriod = 49,
		MergeDuplicates = 50
	}


	/// <summary>
	/// Start is 0, so an unset stage reads as Start.
	/// </summary>
	public enum ToirLogActionStage
	{
		Start = 0,
		Finish = 1,
		UserCancel = 2,
		Error = 3,
		Exception = 4
	}
}

namespace Dalritor.Toir.Entities.Logic.Specificator
{
	/// <summary>
	/// Fake is 0, so an uninitialized NodeType reads as Fake.
	/// </summary>
	public enum NodeType
	{
		/// <summary>Искусственный узел.</summary>
		Fake = 0,

		/// <summary>Настоящий узел.</summary>
		Real = 1,

		/// <summary>Альтернативный узел.</summary>
		Alternative = 2
	}
}

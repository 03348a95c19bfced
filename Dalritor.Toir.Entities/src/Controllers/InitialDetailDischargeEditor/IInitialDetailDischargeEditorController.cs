/*
 * Creates the editor model either for a whole aircraft or for one BazovoeOsnovnoeIzdelieVS detail.
 * The detail overload also takes that detail's installation date.
 */
using System;
using Dalritor.Toir.Entities.Models.InitialDetailDischargeEditor;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers.InitialDetailDischargeEditor
{
	public interface IInitialDetailDischargeEditorController
	{
		InitialDetailDischargeEditorModel CreateModel(Aircraft aircraft, DateTime actualDate);

		InitialDetailDischargeEditorModel CreateModel(BazovoeOsnovnoeIzdelieVS detail, DateTime installationDate, DateTime actualDate);
	}
}

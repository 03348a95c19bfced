using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Common;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.CertificateListViewer;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers.CertificateListViewer
{
	/// <summary>
	/// Data source for the window that lists certificates.
	/// </summary>
	public interface ICertificateListViewerController
	{
		/// <summary>Возвращает список всех ВС</summary>
		IEnumerable<Aircraft> GetAircrafts();

		/// <summary>Возвращает модель для окна просмотра списка справок</summary>
		List<CertificateModel> GetCertificates(
			SpravkaTipovaya standartCertificate,
			Aircraft aircraft,
			List<PoleTipovojSpravki> standardFields = null,
			DateTime? startDate = null,
			DateTime? endDate = null);

		/// <summary>Возвращает модель для окна просмотра списка справок</summary>
		List<CertificateModel> GetCertificates(
			SpravkaTipovaya standartCertificate,
			Aircraft aircraft,
			List<PoleTipovojSpravki> standardFields = null,
			TimePeriodTypeEnum timePeriodTypes = default);

		/// <summary>Получение экземпляра справки по идентификатору сущности</summary>
		Spravka GetCertificate(UniqueIdentifierGuid entityId, Aircraft aircraft);

		/// <summary>Возвращает полный список многоразовых справок для ВС</summary>
		IEnumerable<SpravkaTipovaya> GetStandardCertificates(Aircraft aircraft);

		/// <summary>Возвращает список полей многоразовой справки</summary>
		List<PoleTipovojSpravki> GetStandardFields(SpravkaTipovaya standardCertificate);
    }
}

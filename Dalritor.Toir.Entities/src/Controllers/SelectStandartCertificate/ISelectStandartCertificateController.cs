/*
 * Supplies the SpravkaTipovaya items for an aircraft, either as a catalog added to parent retrieve
 * options or as a loaded list. Extra properties to load are named through a params array.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Controllers.SelectStandartCertificate
{
	public interface ISelectStandartCertificateController
	{
		RetrieveOptions<SpravkaTipovaya> AddStandardCertificatesCatalogForVs(
			RetrieveOptions<Aircraft> parentOptions, 
			params string[] propertiesToLoad);

		IEnumerable<SpravkaTipovaya> GetStandardCertificatesForVs(
			Aircraft aircraft, 
			params string[] propertiesToLoad);
	}
}

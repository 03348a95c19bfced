/*
 * Matches real structure against standard structure for an aircraft or a structure element. It
 * builds INode trees from a standard object, computes places and vacant places, assigns a
 * modification or standard object, and deletes depending entities. SpecifyAircraft takes root
 * nodes of the INode type returned by CreateChildTrees, plus two optional callbacks named for the
 * start of deleting and of saving. DeleteDependingEntities has two overloads, one for an aircraft
 * and one for an element with an IExpressionParsing, and both return bool.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Entities.ToirObjectStructure;
using System.Collections.Generic;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Toir.Entities.Logic.Specificator
{
	public interface ISpecificator
	{
		bool IsAircraftNotEmpty(Aircraft aircraft);
		bool IsAikiNotEmpty(BaseElementOfRealToirObjectStructure aiki);

		/// <summary>
		/// createEmptyNodeForNotMandatory must always be passed, while standardStructureInfo
		/// defaults to null.
		/// </summary>
		IEnumerable<INode> CreateChildTrees(
			BaseStandardToirObject standardObject,
			bool createEmptyNodeForNotMandatory,
			StandardStructureInfo standardStructureInfo = null);

		/// <summary>
		/// Both standardStructureInfo and allDetails are optional and default to null.
		/// </summary>
		GetPlacesResult GetPlaces(
			BaseRealToirObject rootObject,
			StandardStructureInfo standardStructureInfo = null,
			BaseRealToirObject[] allDetails = null);

		void SpecifyAircraft(
			Aircraft aircraft,
			StandardAircraftModification standardObject,
			IEnumerable<INode> rootNodes,
			Action startedDeletingEntitiesCallback = null,
			Action startedSavingEntitiesCallback = null);

		/// <summary>
		/// needSave defaults to true when omitted.
		/// </summary>
		void SetModification(
			Aircraft aircraft,
			StandardAircraftModification newModification,
			bool needSave = true);

		bool DeleteDependingEntities(Aircraft aircraft);

		/// <summary>
		/// saveAiki has no default, so every caller must decide it explicitly.
		/// </summary>
		void SetStandartToirObject(
			BaseElementOfRealToirObjectStructure aiki,
			BazovijTipovojElementSostavaObjektaToiR newStandardObject,
			bool saveAiki);

		bool DeleteDependingEntities(
			BaseElementOfRealToirObjectStructure aiki,
			EntityFilter.IExpressionParsing expressionParsing);

		/// <summary>
		/// Takes the roots of child trees, of the INode type that CreateChildTrees returns, along
		/// with the root object and the parameters.
		/// </summary>
		GenerateVacantPlacesResult GenerateVacantPlaces(
			GenerateVacantPlacesParams parameters,
			IEnumerable<INode> rootsOfChildTrees,
			BaseRealToirObject rootObject);

		IEnumerable<PlaceForDetail> GetVacantPlacesForDetail(
			BaseElementOfRealToirObjectStructure containerAiki,
			BaseElementOfRealToirObjectStructure aiki);

		IEnumerable<PlaceForDetail> GetAllPlacesForDetail(
			Aircraft aircraft,
			BaseElementOfRealToirObjectStructure aiki);

		SimplePlaceForDetail GetPlaceForDetail(BaseElementOfRealToirObjectStructure aiki);

		IEnumerable<StandardAircraftModificationInfo> GetAircraftModifications();
	}
}

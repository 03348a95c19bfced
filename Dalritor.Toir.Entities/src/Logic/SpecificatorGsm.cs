namespace Dalritor.Toir.Entities.Logic
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Dalritor.Core.DataStruct;
	using Dalritor.Core.DataStruct.Services;
	using Dalritor.Core.Extensions;
	using Dalritor.Toir.Entities.Dictionary;
	using Dalritor.Toir.Entities.History;
	using Dalritor.Toir.Entities.Logic.Specificator;
	using Dalritor.Toir.Entities.ToirObjectStructure;

	/// <summary> Реализация спецификатора смазочных материалов </summary>
	public class SpecificatorGsm : ISpecificatorGsm
	{
		/// <summary> Поетчец смазочных материалов </summary>
		public interface IStandardGsm
		{
			/// <summary> Наименование Агрегата </summary>
			string Name { get; }

			/// <summary> Варианты стоек </summary>
			IEnumerable<IStandardGsmVariant> Variants { get; }

			/// <summary> Выбранный вариант агрегата </summary>
			int SelectedVariantIndex { get; set; }

			/// <summary> Выбранный вариант температурного режима </summary>
			int SelectedTemperatureConditionsVariantIndex { get; set; }

			/// <summary> Дата установки </summary>
			DateTime InstallDate { get; set; }

			/// <summary> Установленный Смазочный материал </summary>
			Gsm Detail { get; }

			/// <summary> Структура, куда ставится </summary>
			IncludedInToirObjectStructure Structure { get; }

			/// <summary> На какую стойку ставится </summary>
			BaseRealToirObject Parent { get; }
		}

		/// <summary> Представление варианта установки стандарта </summary>
		public interface IStandardGsmVariant
		{
			/// <summary> Наименование </summary>
			string Name { get; }

			/// <summary> Ссылка на обозначение стандартки </summary>
			BaseStandardToirObject StandardObjectEntity { get; }

			/// <summary> Ссылка на связь с обозначением стандартки </summary>
			IncludedInToirObjectStructure StructureEntity { get; }
		}

		/// <summary> Представление температурного режима </summary>
		public interface ITemperatureConditionsVariant
		{
			/// <summary> Наименование </summary>
			string Name { get; }

			/// <summary> Ссылка на обозначение Температурного режима </summary>
			TemperaturnijRezhimDlyaGsm Entity { get; }
		}

		/// <summary> Поетчец смазочных материалов </summary>
		private class StandardGsm : IStandardGsm
		{
			private readonly IncludedInToirObjectStructure _structure;
			private readonly Gsm                           _detail;
			private readonly BaseRealToirObject            _parent;
			private readonly StandardGsmVariant[]          _variants;
			private readonly string                        _name;

			/// <summary> .ctor </summary>
			/// <param name="structure">.. </param>
			/// <param name="childrenStructures">Наборы стойки</param>
			/// <param name="detail">.. </param>
			/// <param name="parent">.. </param>
			/// <param name="temperatureConditionsVariants">Температурные режимы</param>
			public StandardGsm( IncludedInToirObjectStructure structure, IncludedInToirObjectStructure[] childrenStructures, Gsm detail,
			                    BaseRealToirObject            parent, IEnumerable<ITemperatureConditionsVariant> temperatureConditionsVariants )
			{
				_structure = structure;
				_detail = detail;
				_parent = parent;
				_variants = childrenStructures
					.Select( s => new StandardGsmVariant( s ) )
					.ToArray();
				// The display name is the parent unit's text, so several slots on one unit share a
				// name.
				_name = parent.ToString();
				// With no installed lubricant the install date defaults to the current time, which
				// is later written to the new record unless changed.
				InstallDate = detail?.Data_ustanovki_na_VS ?? DateTime.Now;
				if( detail == null )
					SelectedVariantIndex = 0;
				else
				{
					var standardObject = detail.StandardToirObject;
					// An installed lubricant whose standard object is not among the variants falls
					// back to variant 0, so it shows as the first variant instead of none.
					SelectedVariantIndex = _variants.IndexOf( v => v.StandardObjectEntity == standardObject, 0 );
				}
				if( detail == null )
					SelectedTemperatureConditionsVariantIndex = 0;
				else
				{
					var rezhim = detail.Temperaturnij_rezhim;
					if( rezhim == null )
						SelectedTemperatureConditionsVariantIndex = 0;
					else
						SelectedTemperatureConditionsVariantIndex = temperatureConditionsVariants.IndexOf( v => v.Entity == rezhim, -1 );
				}
			}

			/// <summary> Наименование стандартной стойки агрегата + (РЕФ) наименование физического агрегата ТОРО </summary>
			public string Name => _name;

			/// <summary> Варианты стоек </summary>
			public IEnumerable<IStandardGsmVariant> Variants => _variants;

			/// <summary>
			/// Выбранный вариант агрегата
			/// </summary>
			public int SelectedVariantIndex { get; set; }

			/// <summary>
			/// Выбранный вариант температурного режима
			/// </summary>
			public int SelectedTemperatureConditionsVariantIndex { get; set; }

			/// <summary>
			/// Дата установки
			/// </summary>
			public DateTime InstallDate { get; set; }

			/// <summary> Установленный Смазочный материал </summary>
			public Gsm Detail => _detail;

			/// <summary> Структура, куда ставится </summary>
			public IncludedInToirObjectStructure Structure => _structure;

			/// <summary> На какую стойку ставится </summary>
			public BaseRealToirObject Parent => _parent;
		}

		/// <summary> Представление варианта установки стандарта </summary>
		private class StandardGsmVariant : IStandardGsmVariant
		{
			private readonly IncludedInToirObjectStructure _structure;
			private readonly string                        _name;
			private readonly BaseStandardToirObject        _standardObject;

			/// <summary> .ctor </summary>
			/// <param name="structure">.. </param>
			public StandardGsmVariant( IncludedInToirObjectStructure structure )
			{
				_structure = structure;
				_standardObject = structure.Child;
				_name = structure.Child.ToString();
			}

			/// <summary> Наименование </summary>
			public string Name => _name;

			/// <summary> Ссылка на связь с обозначением стандартки </summary>
			public IncludedInToirObjectStructure StructureEntity => _structure;

			/// <summary> Ссылка на обозначение стандартки </summary>
			public BaseStandardToirObject StandardObjectEntity => _standardObject;
		}

		/// <summary> Представление температурного режима </summary>
		private class TemperatureConditionsVariant : ITemperatureConditionsVariant
		{
			private readonly TemperaturnijRezhimDlyaGsm _entity;
			private readonly string                     _name;

			/// <summary> .ctor </summary>
			/// <param name="entity">ДОС</param>
			public TemperatureConditionsVariant( TemperaturnijRezhimDlyaGsm entity )
			{
				_entity = entity;
				_name = entity.ToString();
			}

			/// <summary> Наименование=Температурный режим </summary>
			public string Name => _name;

			/// <summary> Ссылка на обозначение Температурного режима </summary>
			public TemperaturnijRezhimDlyaGsm Entity => _entity;
		}

		private readonly ISpecificator       _specificator;
		private readonly IEntityManager      _entityManager;
		private readonly IDataStructService  _dataStructService;

		/// <summary> .ctor </summary>
		/// <param name="specificator">.. </param>
		/// <param name="entityManager">.. </param>
		/// <param name="dataStructService">.. </param>
		public SpecificatorGsm( ISpecificator specificator, IEntityManager entityManager, IDataStructService dataStructService )
		{
			_specificator = specificator;
			_entityManager = entityManager;
			_dataStructService = dataStructService;
		}

		/// <summary> Ну всё получить :-) </summary>
		/// <param name="aircraft">ИС</param>
		/// <param name="temperatureConditionsVariants">Возможные варианты Температурных режимов</param>
		/// <returns>Список</returns>
		public IEnumerable<IStandardGsm> GetAllGsm( Aircraft aircraft, IEnumerable<ITemperatureConditionsVariant> temperatureConditionsVariants )
		{
			var standards = new List<IStandardGsm>();
			var standardStructure = StandardStructureInfo.GetStandardStructureInfo( aircraft.StandardToirObject, _entityManager );
			// Only lubricant slots with a logical place are kept, because that place becomes the
			// Structure of the slot and is read for Placement and Volume when saving.
			foreach( var candidate in _specificator.GetPlaces( aircraft, standardStructure, (BaseRealToirObject[])null ).Places
			                                       .Where( place => place.StructureNode != null && place.StructureNode.IsGsm &&
			                                                        place.StructureNode.LogicalPlaceInStructure != null ) )
			{
				var alternative = candidate.StructureNode as AlternativeNode;
				var detailNode = candidate.StructureNode as DetailNode;
				// Stays null when the node is neither alternative nor detail; the StandardGsm
				// constructor then fails on the Select over null.
				IncludedInToirObjectStructure[] childrenStructures = null;
				if( alternative != null )
					childrenStructures = alternative.Alternatives
					                                .SelectMany( alt => alt.Children )
					                                .Select( node => node.DirectPlaceInStructure )
					                                .Where( toirStruct => toirStruct != null )
					                                .Distinct()
					                                .ToArray();
				else if( detailNode != null )
					childrenStructures = new[] { detailNode.DirectPlaceInStructure };
				standards.Add( new StandardGsm( candidate.StructureNode.LogicalPlaceInStructure, childrenStructures,
				                                (Gsm)candidate.OccupiedBy, candidate.RealParent, temperatureConditionsVariants ) );
			}
			return standards;
		}

		/// <summary> Ну всё получить варианты температурных режимов :-) </summary>
		/// <returns>Список</returns>
		public IEnumerable<ITemperatureConditionsVariant> GetTemperatureConditionsVariants()
		{
			// Materialised once so the index stored in a slot keeps pointing at the same entry
			// while it is read.
			return TemperaturnijRezhimDlyaGsm.GetAll( _entityManager, _dataStructService.GetModel() )
			                                 .Select( r => new TemperatureConditionsVariant( r ) )
			                                 .ToArray();
		}

		/// <summary> Применить выбранный состав смазочных материалов </summary>
		/// <param name="aircraft">ИС</param>
		/// <param name="gsms">Состав</param>
		public void SpecifyGsm( Aircraft aircraft, IEnumerable<IStandardGsm> gsms )
		{
			var standardGsms = gsms.ToArray();
			var oldDetailsToDelete = standardGsms
			                         .Where( gsm => gsm.Detail != null )
			                         .Select( gsm => gsm.Detail );
			// Every previously installed lubricant is deleted before the new set is built, so a
			// slot whose selected index is out of range ends up empty rather than keeping its old
			// record.
			_entityManager.DeleteEntities( oldDetailsToDelete );
			var states = StateClassifier.GetStateItemInstalledOnAircraft( _entityManager );
			var createdGsms = new List<Gsm>();
			var entitiesToSave = new List<IEntity>();
			// The mode list is fetched again here; the stored index is valid only if this list has
			// the same order as the one used when the slots were built.
			var temperatureConditionsVariants = GetTemperatureConditionsVariants().ToArray();
			foreach( var standardGsm in standardGsms )
				if( standardGsm.SelectedVariantIndex >= 0 && standardGsm.SelectedVariantIndex < standardGsm.Variants.Count() )
				{
					var variant = standardGsm.Variants.ElementAt( standardGsm.SelectedVariantIndex );
					var gsm = _entityManager.CreateEntity<Gsm>( null );
					gsm.StandardToirObject = variant.StandardObjectEntity;
					gsm.Placement = standardGsm.Structure.Placement;
					gsm.StorageSite = null;
					gsm.Ustanovlen_na_VS = aircraft;
					gsm.ParentObject = standardGsm.Parent;
					gsm.Comment = variant.StandardObjectEntity.Comment;
					gsm.ObjectClass = variant.StandardObjectEntity.ObjectClass;
					// Slot volume and variant volume are combined; see MaybeMultiply for how
					// missing values are treated.
					gsm.Volume = MaybeMultiply( standardGsm.Structure.Volume, variant.StructureEntity.Volume );
					gsm.PlacementInStandardStructure = standardGsm.Structure;
					gsm.CurrentItemState = states;
					// Start of use and install date are both set to the chosen install date.
					gsm.Data_nachala_ekspluatacii = gsm.Data_ustanovki_na_VS = standardGsm.InstallDate;
					if( standardGsm.SelectedTemperatureConditionsVariantIndex >= 0
					    && standardGsm.SelectedTemperatureConditionsVariantIndex < temperatureConditionsVariants.Length )
					{
						gsm.Temperaturnij_rezhim = temperatureConditionsVariants[ standardGsm.SelectedTemperatureConditionsVariantIndex ].Entity;
					}
					createdGsms.Add( gsm );
					entitiesToSave.Add( gsm );
					var history = _entityManager.CreateEntity<MovementHistory>( null );
					history.ActionTarget = gsm;
					history.InstalledOnAircraft = aircraft;
					history.Mesto_ustanovki = standardGsm.Parent;
					history.StorageSite = null;
					history.Action = "Установка";
					history.Data_peremescheniya = standardGsm.InstallDate;
					history.InstallationOrRemovalAct = null;
					history.InventoryNumber = null;
					history.CauseOfInstallationOrRemoval = "Запись истории создана при спецификации в карте смазок";
					history.PlacementInStandardStructure = standardGsm.Structure;
					history.Snyat_s_VS = null;
					// Called after all fields are set so derived values are computed from the
					// final state.
					history.UpdatePropertiesBeforeSave();
					entitiesToSave.Add( history );
				}
			// The aircraft is marked lubricated even when no slot produced a record.
			aircraft.Status_opredeleniya_sostava = "Смазано";
			entitiesToSave.Add( aircraft );
			// New lubricants, their history entries and the aircraft are saved in one call, after
			// the deletion above.
			_entityManager.SaveEntities( entitiesToSave );
		}

		private decimal? MaybeMultiply( decimal? x, decimal? y )
		{
			// Null or zero counts as missing, so the other value is used alone: 2 and null give 2,
			// 2 and 0.5 give 1, null and null give null.
			if( x == null || x == 0 )
				return y;
			if( y == null || y == 0 )
				return x;
			return x * y;
		}
	}
}

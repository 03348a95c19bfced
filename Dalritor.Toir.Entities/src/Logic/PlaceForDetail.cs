namespace Dalritor.Toir.Entities.Logic
{
	using System.Linq;
	using Dalritor.Core.DataStruct;
	using Dalritor.Toir.Entities.Logic.Specificator;
	using Dalritor.Toir.Entities.ToirObjectStructure;

	/// <summary>
	/// Место для ставки детали на борту самолёта
	/// </summary>
	public class PlaceForDetail
	{
		/// <summary>
		/// Конструктор <see cref="PlaceForDetail"/>
		/// </summary>
		/// <param name="structureNode">Узел спецификатора</param>
		/// <param name="aircraft">Самолёт</param>
		/// <param name="realParent">ТОРО-объект, куда можно поставить деталь</param>
		/// <param name="occupiedBy">ТОРО-объект, кот.ур. уже стоит на этом месте, если занято</param>
		public PlaceForDetail( INode structureNode, Aircraft aircraft, BaseRealToirObject realParent, BaseRealToirObject occupiedBy )
		{
			StructureNode = structureNode;
			Aircraft = aircraft;
			RealParent = realParent;
			OccupiedBy = occupiedBy;
		}

		/// <summary>
		/// Узел спецификатора
		/// </summary>
		public INode StructureNode { get; }

		/// <summary>
		/// Трюк для передачи в фильтрацию
		/// </summary>
		public string StructureNodeName => StructureNode.Name;

		/// <summary>
		/// Трюк для передачи в фильтрацию
		/// </summary>
		public string StructureNodePlacement => StructureNode.Placement;

		/// <summary>
		/// Родительский объект, к-му принадлежит данное место
		/// </summary>
		public BaseRealToirObject RealParent { get; }

		/// <summary>
		/// Объект, к-й занимает данное место
		/// </summary>
		public BaseRealToirObject OccupiedBy { get; }

		/// <summary>
		/// ИС
		/// </summary>
		public Aircraft Aircraft { get; }

		/// <summary>
		/// Можно здесь установить тайкускую штуку
		/// </summary>
		/// <param name="aiki">Тайка</param>
		/// <returns>ДА/НЕТ</returns>
		public bool CanInstallHere( BaseElementOfRealToirObjectStructure aiki )
		{
			// For an alternative node the detail fits if any child of any alternative carries the
			// same standard object; otherwise the node's own standard object must match.
			if( StructureNode is AlternativeNode altRoot )
			{
				return altRoot.Alternatives
				              .Any( alternative => alternative.Children.Any( child => Equals( child.StandardToirObject, aiki.StandardToirObject ) ) );
			}
			return Equals( StructureNode.StandardToirObject, aiki.StandardToirObject );
		}

		/// <summary>
		/// Строка для отображения в определённом месте интерфейса :-)
		/// </summary>
		/// <returns>It</returns>
		public string GetPresentationString()
		{
			// Each part is empty when its source is missing, so with no place, no ordinal and a
			// free slot the result is an empty string; an occupied slot with ordinal 2 adds " (2)
			// - занято".
			var shortName = StructureNode.DirectPlaceInStructure == null ? "" : StructureNode.DirectPlaceInStructure.GetPresentationString();
			var ordinalNumber = !StructureNode.OrdinalNumber.HasValue ? "" : $" ({ StructureNode.OrdinalNumber })";
			var alreadySet = OccupiedBy == null ? "" : " - занято";
			return shortName + ordinalNumber + alreadySet;
		}
	}

	/// <summary>
	/// Место не привязанное ссылками на Логическую структуру агрегата
	/// </summary>
	public class SimplePlaceForDetail
	{
		private readonly IncludedInToirObjectStructure _structurePlacement;
		private readonly Aircraft                      _aircraft;
		private readonly BaseRealToirObject            _realParent;
		private readonly BaseRealToirObject            _occupiedBy;

		/// <summary> .ctor </summary>
		public SimplePlaceForDetail( IncludedInToirObjectStructure structurePlacement, Aircraft aircraft, BaseRealToirObject realParent,
		                             BaseRealToirObject             occupiedBy )
		{
			_structurePlacement = structurePlacement;
			_aircraft = aircraft;
			_realParent = realParent;
			_occupiedBy = occupiedBy;
		}

		/// <summary>
		/// .ctor
		/// </summary>
		/// <param name="place"></param>
		public SimplePlaceForDetail( PlaceForDetail place )
		{
			// Takes the logical place rather than the direct one, so the simple place is tied to
			// the structure position and not to a specific alternative child.
			_structurePlacement = place.StructureNode.LogicalPlaceInStructure;
			_aircraft = place.Aircraft;
			_realParent = place.RealParent;
			_occupiedBy = place.OccupiedBy;
		}

		/// <summary> Место в Стандартной структуре РЕФ </summary>
		public IncludedInToirObjectStructure StructurePlacement => _structurePlacement;

		/// <summary> Родительский физический агрегат </summary>
		public BaseRealToirObject RealParent => _realParent;

		/// <summary> Что уже стоит </summary>
		public BaseRealToirObject OccupiedBy => _occupiedBy;

		/// <summary> ИС </summary>
		public Aircraft Aircraft => _aircraft;
	}
}

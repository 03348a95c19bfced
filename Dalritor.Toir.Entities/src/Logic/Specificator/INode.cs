using Dalritor.Toir.Entities.ToirObjectStructure;
using System.Windows.Media;

namespace Dalritor.Toir.Entities.Logic.Specificator
{
	/// <summary>
	/// Node in the specification tree; Parent can be set, so a tree can be put together after nodes
	/// are made.
	/// </summary>
	public interface INode
	{
		string Name { get; }
		string Text { get; }
		string Placement { get; }
		string Type { get; }
		ImageSource Image { get; }
		bool IsGsm { get; }
		bool IsMandatory { get; }
		/// <summary>
		/// Nullable ordinal number and volume; null means the value is not given.
		/// </summary>
		int? OrdinalNumber { get; }
		decimal? Volume { get; }
		INode Parent { get; set; }
		NodeType NodeType { get; }

		/// <summary>
		/// Это место содержимого по структуре. Место определяется для каждого объекта, в независимости от того, заложен ли
		/// он на текущий момент.
		/// </summary>
		IncludedInToirObjectStructure LogicalPlaceInStructure { get; }

		/// <summary>
		/// Прямое место содержимого по структуре. Если объект заложен, то это место, в котором он лежит. Если объект не
		/// заложен, то это место определяется из стандартной структуры.
		/// </summary>
		IncludedInToirObjectStructure DirectPlaceInStructure { get; }

		/// <summary>
		/// Стандартный объект, из которого данный был сгенерирован.
		/// </summary>
		BaseStandardToirObject StandardToirObject { get; }

		/// <summary>
		/// Нужно ли отображать в коротком списке(выводится при выборе объекта из списка).
		/// </summary>
		bool NeedShowInShortView { get; }
	}
}

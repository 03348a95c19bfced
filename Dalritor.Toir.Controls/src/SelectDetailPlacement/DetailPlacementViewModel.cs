/*
 * Wraps one place where a detail can be installed. It turns the place's structure node, its
 * placement and its current occupant into display text, and keeps the original object so a chosen
 * row can be mapped back to it.
 */
using Dalritor.Toir.Entities.Logic;

namespace Dalritor.Toir.Controls.SelectDetailPlacement
{
    internal class DetailPlacementViewModel
    {
        private readonly PlaceForDetail _availablePlace;

        /// <summary>Инциализировать экземпляр класса</summary>
        /// <param name="availablePlace">Информация о свободном месте</param>
        public DetailPlacementViewModel(PlaceForDetail availablePlace)
        {
            _availablePlace = availablePlace;
        }

        /// <summary>Узел</summary>
        public string Structure { get { return _availablePlace.StructureNode.ToString(); } }

        /// <summary>Позиция на корабле</summary>
        public string Placement { get { return _availablePlace.StructureNode.Placement; } }

        /// <summary>Занимается деталью</summary>
        public string OccupiedBy
        {
            get
            {
                // A free place has no occupant, so it shows a dash rather than a blank cell.
                return _availablePlace.OccupiedBy == null ? "-" : _availablePlace.OccupiedBy.ToString();
            }
        }

        /// <summary>Модель для привязки</summary>
        public PlaceForDetail Model
        {
            get { return _availablePlace; }
        }
    }
}

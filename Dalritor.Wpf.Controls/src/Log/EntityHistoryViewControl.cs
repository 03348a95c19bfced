/*
 * Fills a read-only grid built in code with one entity's versions and rebuilds its columns each
 * time Entity is set: two timestamp columns, then one column per property name found in any
 * version.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.Log
{
    /// <summary>
    /// The stored versions of one entity, newest first: when each version was changed and written
    /// to the history, and the value of each property in it. Setting Entity reads its history.
    /// </summary>
    public class EntityHistoryViewControl : UserControl
    {
        private readonly IEntityManager _entityManager;
        private readonly DataGrid _grid = new DataGrid
        {
            AutoGenerateColumns = false,
            IsReadOnly = true,
            CanUserAddRows = false,
            CanUserDeleteRows = false,
        };

        private IEntity _entity;

        public EntityHistoryViewControl(IEntityManager entityManager, IUIApplicationService uiService)
        {
            _entityManager = entityManager;
            Content = _grid;
        }

        public IEntity Entity
        {
            get { return _entity; }
            set
            {
                _entity = value;
                // The setter reloads even when the same entity is set again.
                LoadHistory();
            }
        }

        private void LoadHistory()
        {
            // Clearing first keeps the columns of a previous entity from staying in the grid.
            _grid.Columns.Clear();
            if (_entity == null)
            {
                _grid.ItemsSource = null;
                return;
            }

            var history = _entityManager.GetChangeHistory(_entity.EntityType, _entity.UID)
                .OrderByDescending(version => version.HistoryAt)
                .ToList();

            // The "G" format shows the short date with the long time.
            _grid.Columns.Add(new DataGridTextColumn { Header = "Изменено", Binding = new Binding(nameof(HistoryEntity.ModifiedAt)) { StringFormat = "G" } });
            _grid.Columns.Add(new DataGridTextColumn { Header = "Записано в историю", Binding = new Binding(nameof(HistoryEntity.HistoryAt)) { StringFormat = "G" } });
            // Distinct gives each property name one column, even when many versions hold it.
            foreach (var propertyName in history.SelectMany(version => version.Values.Keys).Distinct())
            {
                // When the entity type has no property of that name, the header falls back to the
                // raw name.
                var property = _entity.EntityType.GetProperty(propertyName, true);
                // For a property named Title the path is "Values[Title]", an indexer into the
                // version's values.
                _grid.Columns.Add(new DataGridTextColumn
                {
                    Header = property?.Caption ?? propertyName,
                    Binding = new Binding($"{nameof(HistoryEntity.Values)}[{propertyName}]"),
                });
            }

            // The items are set only after every column exists.
            _grid.ItemsSource = history;
        }
    }
}

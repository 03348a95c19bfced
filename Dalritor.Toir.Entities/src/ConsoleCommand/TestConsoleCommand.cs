/*
 * Console command named "Test". It asks the entity manager for Aircraft entities with no filter
 * expression and no entity type list, then materializes the result with ToArray and discards it.
 * The only effect is running the retrieval itself. The constructor stores six injected services
 * for the lifetime of the command.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.ConsoleCommand;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.ConsoleCommand
{
    /// <summary>
    /// Тестовая команда, загружает все воздушные суда
    /// </summary>
    public class TestConsoleCommand : IConsoleCommand
    {
        /// <summary>
        /// Kept from the constructor along with the other injected services below.
        /// </summary>
        private readonly IDataStructService _dataStructService;
        private readonly IFileTable _fileTable;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IEntityIconTable _entityIconTable;

        /// <summary>
        /// Конструктор
        /// </summary>
        public TestConsoleCommand(IDataStructService dataStructService, IFileTable fileTable, IEntityManager entityManager, IExpressionParsing expressionParsing,
            IExpressionEvaluator expressionEvaluator, IEntityIconTable entityIconTable)
        {
            _dataStructService = dataStructService;
            _fileTable = fileTable;
            _entityManager = entityManager;
            _expressionParsing = expressionParsing;
            _expressionEvaluator = expressionEvaluator;
            _entityIconTable = entityIconTable;
        }

        /// <summary>
        /// Наименование команды
        /// </summary>
        public string Name => "Test";

        /// <summary>
        /// Запуск команды
        /// </summary>
        public void Execute(IDictionary<string, string> arguments)
        {
            // The casts give the two null arguments a type, so the compiler can choose the
            // GetEntities overload that takes an Expression and an EntityType sequence. ToArray
            // forces the query to run, even though the array is never used.
            _entityManager.GetEntities<Aircraft>((Expression)null, (IEnumerable<EntityType>)null).ToArray();
        }
    }
}

/*
 * Console command that takes the data model from the data-struct service and hands it to the
 * structure provider, which reports progress through a ConsoleLongOperationStatusUpdate writing
 * titles, steps and percentages to the console.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StructureProvider;

namespace Dalritor.Core.Common.ConsoleCommand
{
    /// <summary>
    /// Console command "providestructure": brings the database structure in line with the data model.
    /// </summary>
    public class ProvideStructureConsoleCommand : IConsoleCommand
    {
        private readonly IDataStructService _dataStructService;
        private readonly IStructureProvider _structureProvider;

        public ProvideStructureConsoleCommand(IDataStructService dataStructService, IStructureProvider structureProvider)
        {
            _dataStructService = dataStructService;
            _structureProvider = structureProvider;
        }

        public string Name => "ProvideStructure";

        /// <summary>
        /// The arguments are not read.
        /// </summary>
        public void Execute(IDictionary<string, string> arguments)
        {
            Console.WriteLine("Обновление структуры базы данных...");
            // The model is fetched before the provider runs; if either call throws, the completion
            // message is not written.
            _structureProvider.ProvideModel(_dataStructService.GetModel(), new ConsoleLongOperationStatusUpdate());
            Console.WriteLine("Обновление структуры базы данных завершено");
        }
    }
}

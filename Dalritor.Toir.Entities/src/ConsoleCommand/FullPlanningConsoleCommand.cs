/*
 * Console entry point named "FullPlanning". It plans over a date range read from the optional
 * "start" and "end" arguments. It writes a start log action, asks the plan manager to build plans
 * for every entity of type "VS" under a constant-true filter, including child objects, and then
 * writes a finish log action.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common.ConsoleCommand;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.ModelServices;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Entities.Log;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.ConsoleCommand
{
    /// <summary>
    /// Яндлер команды запуска алгоритма автоформирования планов
    /// </summary>
    public class FullPlanningConsoleCommand : IConsoleCommand
    {
        /// <summary>
        /// Provides the model from which the "VS" entity type is resolved.
        /// </summary>
        private readonly IDataStructService _dataStructService;
        private readonly IPlanManager _planManager;
        /// <summary>
        /// Records the start and finish actions of the planning run.
        /// </summary>
        private readonly IModelLogService _modelLogService;

        /// <summary>
        /// Argument keys are matched exactly as given to ContainsKey.
        /// </summary>
        private const string START_ARG_NAME = "start";
        private const string END_ARG_NAME = "end";

        /// <summary>
        /// Хендлер команды запуска алгоритма автоформирования планов
        /// </summary>
        public FullPlanningConsoleCommand(IDataStructService dataStructService, IPlanManager planManager, IModelLogService modelLogService)
        {
            _dataStructService = dataStructService;
            _planManager = planManager;
            _modelLogService = modelLogService;
        }

        /// <summary>
        /// Комманда
        /// </summary>
        public string Name => "FullPlanning";

        /// <summary>
        /// Runs planning. The defaults cover today through December 31 of the current year, so run
        /// in mid-year, they cover the rest of that year. Supplied values go through
        /// DateTime.Parse, which throws on unreadable text.
        /// </summary>
        public void Execute(IDictionary<string, string> arguments)
        {
            var start = !arguments.ContainsKey(START_ARG_NAME) ? DateTime.Today : DateTime.Parse(arguments[START_ARG_NAME]);
            var end = !arguments.ContainsKey(END_ARG_NAME) ? new DateTime(DateTime.Today.Year, 12, 31) : DateTime.Parse(arguments[END_ARG_NAME]);
            Console.WriteLine("Автоматическое планирование...");
            // Logged before planning starts. If CreatePlan throws, only this start entry is
            // written, because the finish entry comes after the call.
            _modelLogService.AddLogAction(LogActionNames.AUTOMATIC_PLANNING_ACTION,
                ToirLogMessage.GetMessage(ToirLogAction.AutomaticPlanning, ToirLogActionStage.Start));


            var entityType = _dataStructService.GetModel().GetEntityType("VS");

            // A constant true filter places no condition on the "VS" entities passed to
            // CreatePlan.
            var expression = Expression.Constant(true);
            // The true argument fills the position that AutomaticNewPlanningController fills from
            // its shouldCreatePlanForChildObjects flag.
            _planManager.CreatePlan(start, end, entityType, expression, true, new ConsoleLongOperationStatusUpdate());

            _modelLogService.AddLogAction(LogActionNames.AUTOMATIC_PLANNING_ACTION,
                ToirLogMessage.GetMessage(ToirLogAction.AutomaticPlanning, ToirLogActionStage.Finish));

            Console.WriteLine("Автоматическое планирование завершено");
        }
    }
}

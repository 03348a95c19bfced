/*
 * Console entry point named "FullDeliver". It reads a cutoff date and an update-mode flag from the
 * argument dictionary. Based on the flag it picks either the in-place-update or the
 * clear-then-rebuild certificate delivery algorithm from the factory. It runs the algorithm with
 * console progress reporting, then prints either each returned error message or a success line.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common.ConsoleCommand;
using Dalritor.Core.Extensions;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb;

namespace Dalritor.Toir.Entities.ConsoleCommand
{
    /// <summary>
    ///     Друзижие, доставит все справки источников до даты
    /// </summary>
    public class DeliverAllCertificatesConsoleCommand : IConsoleCommand
    {
        /// <summary>
        /// Supplies the delivery algorithm that matches the repository mode chosen in Execute.
        /// </summary>
        private readonly IDeliverCertificateAlgorithmFactory _deliverCertificateAlgorithmFactory;
        /// <summary>
        /// Not used directly here; it is handed to DeliverCertificates for that algorithm's
        /// logging.
        /// </summary>
        private readonly ILogService _logService;

        /// <summary>
        ///     Констурктор, получает на вход фабрику алгоритма доставки
        ///     и сервис журналирования
        /// </summary>
        public DeliverAllCertificatesConsoleCommand(IDeliverCertificateAlgorithmFactory deliverCertificateAlgorithmFactory, ILogService logService)
        {
            _deliverCertificateAlgorithmFactory = deliverCertificateAlgorithmFactory;
            _logService = logService;
        }

        /// <summary>
        ///     Название
        /// </summary>
        public string Name => "FullDeliver";

        /// <summary>
        ///     Запуск алгоритма доставки справок
        /// </summary>
        public void Execute(IDictionary<string, string> arguments)
        {
            // A nullable cutoff, because the "full" option passes null rather than a date.
            DateTime? upToDate;
            if (arguments.ContainsKey("date"))
            {
                // "full" in any letter case gives null. Any other value goes to DateTime.Parse,
                // which uses the current culture and throws on text it cannot read, stopping the
                // command.
                upToDate = arguments["date"].ToLower() == "full" ? (DateTime?) null : DateTime.Parse(arguments["date"]);
            }
            else
            {
                // Without a "date" argument the cutoff is one month before today. AddMonths clamps
                // the day, so running on the 31st after a 30-day month gives the 30th.
                upToDate = DateTime.Today.AddMonths(-1);
            }

            // Only "yes" or "true" in any case turn update mode on; a missing key or any other
            // value means the clearing mode.
            var useUpdate = arguments.ContainsKey("useupdate") && arguments["useupdate"].ToLower().In("yes", "true");

            Console.WriteLine("Актуализация ресурсного состояния...");

            if (useUpdate)
            {
                Console.WriteLine("Используется update исторических данных на месте");
            }
            else
            {
                Console.WriteLine("Используется очистка исторических данных");
            }

            // The flag picks FullUpdate or FullClear; the same cutoff, log service and a new
            // console progress reporter go to DeliverCertificates, whose result is a collection of
            // error messages.
            var result = _deliverCertificateAlgorithmFactory
                .GetDeliverCertificatesAlgorithm(useUpdate ? DeliverCertificateRepositoryType.FullUpdate : DeliverCertificateRepositoryType.FullClear)
                .DeliverCertificates(_logService, upToDate, new ConsoleLongOperationStatusUpdate());

            // An empty result is treated as success; any message at all makes the run report
            // errors.
            if (result.Any())
            {
                Console.WriteLine("Ошибки во время актуализации ресурсного состояния:");

                foreach (var errorMessage in result)
                {
                    Console.WriteLine(errorMessage);
                }
            }
            else
            {
                Console.WriteLine("Актуализация ресурсного состояния завершена без ошибок");
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    /// <summary>
    /// информация о ППРе
    /// </summary>
    public class ProcessInformation : IProcessInformation, ISingleProcessInformation, IDischargePointInformation
    {
        /// <summary>
        /// InnerInformations starts as an empty list so callers never see null when there are no
        /// child processes.
        /// </summary>
        public ProcessInformation()
        {
            InnerInformations = new List<PlanProcessInnerInformation>();
        }

        public ProcessInformation(IProcessData mainProcess, List<IProcessData> childProcesses)
            : this()
        {
            // The main and each child process must have an effective start date; a missing one throws here.
            Date = mainProcess.EffectiveStartDate.Value;
            PlanDischargeSne = mainProcess.PlanDischarge;
            CounterClass = mainProcess.CounterClass;
            // Only child processes record their own discharge and counter class; the main process
            // keeps these on this object.
            MainInformation = new PlanProcessInnerInformation
            {
                ToiRObject = mainProcess.ToiRObject,
                StandardProcess = mainProcess.StandardProcess,
                Rule = mainProcess.Strategy
            };
            // With null children the empty list from the default constructor is kept.
            if (childProcesses != null)
                InnerInformations = childProcesses.Select(cp => new PlanProcessInnerInformation
                {
                    ToiRObject = cp.ToiRObject,
                    StandardProcess = cp.StandardProcess,
                    Rule = cp.Strategy,
                    PlanDischargeSne = cp.PlanDischarge,
                    CounterClass = cp.CounterClass,
                    OriginalProcess = new ProcessInformation(cp, null)
                }).ToList();
        }

        /// <summary>
        /// Date от интерфейса - Дата запуска данного ППР
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// ppDischargeSne от интерфейса - сНЭ для запуска данного ППР
        /// </summary>
        public IValue PlanDischargeSne { get; set; }

        /// <summary>
        /// ppDischargeSneDelta от интерфейса - дельта сНЭ для запуска данного ППР
        /// </summary>
        public IValue PlanDischargeSneDelta { get; set; }

        /// <summary>
        /// counterClass от интерфейса - класс наработки
        /// </summary>
        public ICounterClass CounterClass { get; set; }

        /// <summary>
        /// основное ТОиР объект работы для данного ППР
        /// </summary>
        public IDetail Detail => MainInformation.ToiRObject;

        /// <summary>
        /// основное ППР
        /// </summary>
        public PlanProcessInnerInformation MainInformation { get; set; }

        /// <summary>
        /// список вложенных ППР
        /// </summary>
        public List<PlanProcessInnerInformation> InnerInformations { get; set; }

        /// <summary>
        /// Requires MainInformation and its Rule to be set, which only the two-argument constructor
        /// guarantees.
        /// </summary>
        public RulePriorityAndCompatibility Priority => MainInformation.Rule.Prioritet;
    }
}

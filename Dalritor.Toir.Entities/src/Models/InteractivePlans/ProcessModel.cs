/*
 * Wraps a work set entity with the child work sets supplied by the caller.
 */
using System.Collections.Generic;
using Dalritor.Toir.Entities.Planning;

namespace Dalritor.Toir.Entities.Models.InteractivePlans
{
    public class ProcessModel
    {
        public ProcessModel(Nabor_rabot entity)
        {
            Entity = entity;
        }
        public Nabor_rabot Entity { get; }
        public IEnumerable<Nabor_rabot> ChildProcesses { get; set; }
    }
}

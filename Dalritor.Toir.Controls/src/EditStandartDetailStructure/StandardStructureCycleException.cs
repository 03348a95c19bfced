using System;

namespace Dalritor.Toir.Controls.EditStandartDetailStructure
{
    /// <summary>
    /// Thrown while the standard structure tree is built when a part type is found among its own
    /// ancestors; the message names the cycle.
    /// </summary>
    public class StandardStructureCycleException : Exception
    {
        public StandardStructureCycleException(string message) : base(message)
        {
        }
    }
}

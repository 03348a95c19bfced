using System;

namespace Dalritor.Wpf.Controls.Configuration
{
    /// <summary>
    /// some kind of configuration exception
    /// </summary>
    [Serializable()]
    public class ConfigurationFormException : Exception
    {
        /// <summary>
        /// the basic exception
        /// </summary>
        /// <param name="message"></param>
        public ConfigurationFormException(string message) : base(message)
        { }

        /// <summary>
        /// an actual exception throwing one
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public ConfigurationFormException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}

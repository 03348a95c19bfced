/*
 * Holds the settings of a resource history filter: a title, a serial number range and a production
 * date range, each range with an on/off switch. Only the two switches raise change notifications;
 * the range values and the title are plain properties.
 */
namespace Dalritor.Toir.Controls.UpdateResourceHistoryFilter
{
    using System;
    using Wpf.Controls.Core;

    internal class UpdateResourceHistoryFilterViewModel : ViewModelBase
    {
        private bool _enabledFilterBySerialNumber;
        private bool _enabledFilterByProductionDate;

        public string Title { get; set; }
        
        public bool EnabledFilterBySerialNumber
        {
            get { return _enabledFilterBySerialNumber; }
            set { SetPropertyValue(ref _enabledFilterBySerialNumber, value, "EnabledFilterBySerialNumber"); } 
        }
        public string MinSerialNumber { get; set; }
        public string MaxSerialNumber { get; set; }
        public bool EnabledFilterByProductionDate
        {
            get { return _enabledFilterByProductionDate; }
            set { SetPropertyValue(ref _enabledFilterByProductionDate, value, "EnabledFilterByProductionDate"); }
        }
        /// <summary>
        /// Returns default(DateTime), the same value as DateTime.MinValue, which is also what the
        /// date range properties hold until they are set.
        /// </summary>
        public DateTime NullDateValue
        {
            get { return new DateTime(); }
        } 
        public DateTime MinProductionDate { get; set; }
        public DateTime MaxProductionDate { get; set; }
    }
}

using System.Collections.ObjectModel;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Группа колонок формы редактирования типовой справки; группы вкладываются друг в друга.
    /// </summary>
    internal class StandardCertificateListViewBand : ViewModelBase
    {
        private string _caption;
        private int _bandWidth;

        public int Id { get; set; }

        public string Caption
        {
            get => _caption;
            set => SetPropertyValue(ref _caption, value, nameof(Caption));
        }

        public int BandWidth
        {
            get => _bandWidth;
            set => SetPropertyValue(ref _bandWidth, value, nameof(BandWidth));
        }

        public ObservableCollection<StandardCertificateListViewBand> ChildBands { get; } = new ObservableCollection<StandardCertificateListViewBand>();
    }
}

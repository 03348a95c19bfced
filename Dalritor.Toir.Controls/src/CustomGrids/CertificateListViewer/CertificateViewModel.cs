using System.Collections.Generic;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.CustomGrids.CertificateListViewer
{
    /// <summary>
    /// Row of the certificate list: the certificate and the totals of its fields, keyed by the
    /// UID string of the standard field (the FieldName of the field's column).
    /// </summary>
    internal class CertificateViewModel : ViewModelBase
    {
        /// <summary>
        /// The owner list is not kept: it refreshes its own command states after every change of
        /// a row.
        /// </summary>
        public CertificateViewModel(Spravka entity, CertificateListViewerViewModel owner)
        {
            Entity = entity;
        }

        public Spravka Entity { get; }

        public Dictionary<string, string> FieldsTotals { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Called after the certificate was edited, delivered or reverted: every bound value of the
        /// row is read again.
        /// </summary>
        public void OnEntityUpdated()
        {
            OnPropertyChanged(string.Empty);
        }
    }
}

/*
 * Wraps one standard certificate for display by its ToString text and returns the wrapped record
 * for the chosen row.
 */
using System;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.SelectStandartCertificate
{
    internal class StandartCertificateViewModel : ViewModelBase
    {
        private readonly SpravkaTipovaya _standartCertificate;
        /// <summary>Инцииализирует новый экземпляр класса</summary>
        /// <param name="standartCertificate">типовая справка</param>
        public StandartCertificateViewModel(SpravkaTipovaya standartCertificate)
        {
            // Rejecting null here means Name and Entity never have to handle a missing
            // certificate.
            if (standartCertificate == null)
                throw new ArgumentNullException("standartCertificate");
            _standartCertificate = standartCertificate;
        }

        /// <summary>представление типовой справки в виде строки</summary>
        public string Name { get { return _standartCertificate.ToString(); } }

        /// <summary>
        /// Returns the same instance that was passed to the constructor.
        /// </summary>
        public SpravkaTipovaya Entity { get { return _standartCertificate; } }
    }
}

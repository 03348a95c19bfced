/*
 * One row of production control documentation: workshop, section, standard flag, document type,
 * number and validity dates.
 */
using System;

namespace Dalritor.Toir.Entities.Models.ProductionControlDocumentationList
{
    public class ProductionControlDocumentationModel
    {
        public string Workshop { get; set; }

        public string Section { get; set; }

        public bool IsStandart { get; set; }

        public string DocumentType { get; set; }

        /// <summary>
        /// Номер
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Дата выпуска
        /// </summary>
        public DateTime? IssueDate { get; set; }

        /// <summary>
        /// Действует до
        /// </summary>
        public DateTime? ValidTo { get; set; }
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.StandardCertificate;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Форма редактирования (список групп и колонок) типовой справки. Без сохранённой формы
    /// предлагается одна группа со всеми полями справки; при сохранении форма пишется в типовую
    /// справку.
    /// </summary>
    internal class StandardCertificateListViewEditorViewModel : ViewModelBase
    {
        private const int DefaultWidth = 100;

        private readonly SpravkaTipovaya _standardCertificate;
        private readonly string _originalForm;

        public StandardCertificateListViewEditorViewModel(SpravkaTipovaya standardCertificate, IEnumerable<PoleTipovojSpravki> fields)
        {
            _standardCertificate = standardCertificate;
            var fieldArray = fields.ToArray();
            var structure = string.IsNullOrWhiteSpace(standardCertificate.Forma_redaktirovaniya)
                ? CreateDefaultStructure(standardCertificate, fieldArray)
                : StandardCertificateListViewEditorStructure.Deserialize(standardCertificate.Forma_redaktirovaniya);

            var bandsById = new Dictionary<int, StandardCertificateListViewBand>();
            foreach (var band in structure.Bands)
            {
                Bands.Add(CreateBand(band, bandsById));
            }

            foreach (var column in structure.Columns)
            {
                bandsById.TryGetValue(column.BandId ?? -1, out var band);
                Columns.Add(new StandardCertificateListViewColumn
                {
                    PoleId = column.PoleId,
                    Caption = column.Caption ?? fieldArray.FirstOrDefault(f => f.UID.ToString() == column.PoleId)?.Name,
                    ColumnWidth = column.ColumnWidth ?? DefaultWidth,
                    VisibleIndex = column.VisibleIndex ?? 0,
                    RowIndex = column.RowIndex ?? 0,
                    Band = band
                });
            }

            _originalForm = BuildStructure().Serialize();
        }

        public ObservableCollection<StandardCertificateListViewBand> Bands { get; } = new ObservableCollection<StandardCertificateListViewBand>();

        public ObservableCollection<StandardCertificateListViewColumn> Columns { get; } = new ObservableCollection<StandardCertificateListViewColumn>();

        /// <summary>
        /// The bands or columns differ from the form the editor was opened with.
        /// </summary>
        public bool HasChanges()
        {
            return BuildStructure().Serialize() != _originalForm;
        }

        /// <summary>
        /// Writes the form into the standard certificate; it is saved with the certificate.
        /// </summary>
        public void DoSaveModel()
        {
            _standardCertificate.Forma_redaktirovaniya = BuildStructure().Serialize();
        }

        private StandardCertificateListViewEditorStructure BuildStructure()
        {
            var bandIds = new Dictionary<StandardCertificateListViewBand, int>();
            var structure = new StandardCertificateListViewEditorStructure();
            structure.Bands.AddRange(Bands.Select(band => BuildBand(band, bandIds)));
            structure.Columns.AddRange(Columns.Select(column => new StandardCertificateListViewEditorStructure.StandardCertificateListViewColumnStructure
            {
                PoleId = column.PoleId,
                Caption = column.Caption,
                ColumnWidth = column.ColumnWidth,
                VisibleIndex = column.VisibleIndex,
                RowIndex = column.RowIndex,
                BandId = column.Band != null && bandIds.TryGetValue(column.Band, out var id) ? id : (int?)null
            }));
            return structure;
        }

        /// <summary>
        /// Bands are numbered anew in depth-first order, so the ids stay unique after bands were
        /// added or removed.
        /// </summary>
        private static StandardCertificateListViewEditorStructure.StandardCertificateListViewBandStructure BuildBand(StandardCertificateListViewBand band, Dictionary<StandardCertificateListViewBand, int> bandIds)
        {
            var id = bandIds.Count;
            bandIds[band] = id;
            var result = new StandardCertificateListViewEditorStructure.StandardCertificateListViewBandStructure
            {
                Id = id,
                Caption = band.Caption,
                BandWidth = band.BandWidth
            };
            result.ChildBands.AddRange(band.ChildBands.Select(child => BuildBand(child, bandIds)));
            return result;
        }

        private static StandardCertificateListViewBand CreateBand(StandardCertificateListViewEditorStructure.StandardCertificateListViewBandStructure band, Dictionary<int, StandardCertificateListViewBand> bandsById)
        {
            var result = new StandardCertificateListViewBand { Id = band.Id, Caption = band.Caption, BandWidth = band.BandWidth };
            bandsById[band.Id] = result;
            foreach (var child in band.ChildBands)
            {
                result.ChildBands.Add(CreateBand(child, bandsById));
            }

            return result;
        }

        private static StandardCertificateListViewEditorStructure CreateDefaultStructure(SpravkaTipovaya standardCertificate, IEnumerable<PoleTipovojSpravki> fields)
        {
            var structure = new StandardCertificateListViewEditorStructure();
            structure.Bands.Add(new StandardCertificateListViewEditorStructure.StandardCertificateListViewBandStructure
            {
                Id = 0,
                Caption = standardCertificate.ToString(),
                BandWidth = DefaultWidth
            });
            var index = 0;
            structure.Columns.AddRange(fields.Select(field => new StandardCertificateListViewEditorStructure.StandardCertificateListViewColumnStructure
            {
                PoleId = field.UID?.ToString(),
                Caption = field.Name,
                ColumnWidth = DefaultWidth,
                VisibleIndex = index++,
                RowIndex = 0,
                BandId = 0
            }));
            return structure;
        }
    }
}

namespace Dalritor.Wpf.Controls.Printing
{
    using System.IO;
    using DevExpress.Xpf.Printing;
    using DevExpress.Xpf.Printing.PreviewControl;
    using DevExpress.XtraPrinting;
    using Dalritor.Core.Common.Interfaces;

    /// <summary>
    /// Контрол предварительного просмотра документа с экспортом в рабочую директорию.
    /// </summary>
    public class ExpressDocumentPreviewControl : DocumentPreviewControl
    {
        /// <summary>
        /// Настройки.
        /// </summary>
        public IConfigurationService ConfigurationService { get; set; }

        /// <summary>
        /// Переопределение метода
        /// </summary>
        /// <param name="format"></param>
        public override void Export(ExportFormat? format)
        {
            // A null format falls back to the document's default export format.
            var f = format ?? this.Document.DefaultExportFormat;

            // Указать для сохраняемых документов начальную рабочую директорию.
            if (ConfigurationService != null)
            {
                // Setting the remembered folder before the dialog opens makes the dialog start in
                // the last used export directory.
                Document.PrintingSystem.ExportOptions.PrintPreview.DefaultDirectory = ConfigurationService.UploadDirectory;
            }

            // UsingDefaultPath is set before the options view model is created, so the dialog
            // proposes a file in DefaultDirectory.
            this.Document.PrintingSystem.ExportOptions.PrintPreview.SaveMode = SaveMode.UsingDefaultPath;
            var optionsViewModel = ExportOptionsViewModel.Create(this.Document.PrintingSystem, f, this.HiddenExportFormats);
            if(this.ShowExportOptionsDialog(optionsViewModel)) {
                //базовое имя файла
                var fileName = Path.GetFileNameWithoutExtension(optionsViewModel.FileName);
                //директория
                var dirPath = Path.GetDirectoryName(optionsViewModel.FileName);
                //обновить директорию по-умолчанию
                Document.PrintingSystem.ExportOptions.PrintPreview.DefaultDirectory = dirPath;

                //запомнить директорию в параметрах
                if (ConfigurationService != null)
                {
                    // The chosen folder is saved to the configuration so that the next export,
                    // even in another preview, starts there.
                    ConfigurationService.UploadDirectory = dirPath;
                }

                var tmpFileName = fileName;
                var ext         = Path.GetExtension(optionsViewModel.FileName);
                // The extension is the one of the chosen file, so an export of "Report.xlsx" in
                // C:\Out becomes C:\Out\Report.xlsx.
                var path        = dirPath + $"{Path.DirectorySeparatorChar}{tmpFileName}{ext}";
                var i           = 1;
                // A numeric suffix is added until the name is free, for example "Report.xlsx",
                // then "Report (1).xlsx", then "Report (2).xlsx", so existing files are never
                // overwritten.
                while(File.Exists(path)) {
                    tmpFileName = string.Format("{0} ({1})", fileName, i);
                    path = dirPath + $"{Path.DirectorySeparatorChar}{tmpFileName}{ext}";
                    i++;
                }

                //установить уникальное имя
                optionsViewModel.FileName = path;
                // This calls the overload that takes the view model, which exports to the unique
                // path chosen above.
                this.Export(optionsViewModel);
            }
        }
    }
}

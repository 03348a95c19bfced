/*
 * Builds a read-only button editor for properties of the "File" entity type, with buttons that
 * load a file from disk into a new unsaved attachment, save the current attachment to disk, clear
 * it, and open it for viewing or editing. Every button gets the layout view model as DataContext,
 * so the enable bindings read ValueNotNull and ParentViewModel.IsReadOnly, and the click handlers
 * read and replace viewModel.Value. The editor text shows the file as "name.extension", both
 * through a one-way FileConverter binding and by an explicit assignment after the base value is
 * set. The injected services are passed to the save and edit helpers.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.RichEdit;
using Microsoft.Win32;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Files;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.LongOperation;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Documents;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.Helpers;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    internal class FileEditCreator : EditorFormControlCreator
    {
        /// <summary>
        /// Passed into every UnsavedAttachedFile that the load button creates.
        /// </summary>
        private readonly IFileTable _fileTable;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IFileEditService _fileEditService;
        private readonly IModelLogService _modelLogService;
        /// <summary>
        /// Runs the write to disk when the download button saves a file.
        /// </summary>
        private readonly ILongOperationExecutor _longOperationExecutor;

        public FileEditCreator(IFileTable fileTable, IUIApplicationService uiApplicationService, IFileEditService fileEditService, IModelLogService modelLogService, ILongOperationExecutor longOperationExecutor)
        {
            _fileTable = fileTable;
            _uiApplicationService = uiApplicationService;
            _fileEditService = fileEditService;
            _modelLogService = modelLogService;
            _longOperationExecutor = longOperationExecutor;
        }

        /// <summary>
        /// Values pass through unchanged; the editor must be a BaseEdit or this throws.
        /// </summary>
        public override void SetValue(FrameworkElement editor, object value)
        {
            var edit = editor as BaseEdit;
            edit.EditValue = value;
        }

        public override object GetValue(FrameworkElement editor)
        {
            var edit = editor as BaseEdit;
            return edit.EditValue;
        }

        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            // The text box is read-only and has no default button, so the value changes only
            // through the buttons added below.
            ButtonEdit editor = new ButtonEdit()
                                {
                                AllowDefaultButton = false,
                                    IsReadOnly = true,
                                };
            // Resolved against each button's DataContext, which is the view model.
            const string enableProperty = "ParentViewModel.IsReadOnly";

            #region Кнопка загрузить
            ButtonInfo btInfoLoad = new ButtonInfo
                                    {
                                    ToolTip = "Загрузить новый файл", 
                                        DataContext = viewModel, 
                                        Name = "Load",
                                        GlyphKind = GlyphKind.Plus,
                                        IsLeft = false
                                        
                                    };
            // The load button is enabled only while the form is editable, hence the inverted
            // IsReadOnly.
            btInfoLoad.SetBinding(UIElement.IsEnabledProperty, new Binding(enableProperty)
                                            {
                                            Converter = new BooleanToInvertedBooleanConverter()
                                            });

            btInfoLoad.Click += (sender, args) => LoadButtonClick(viewModel, sender, args);
            editor.Buttons.Add(btInfoLoad);
            #endregion
            const string valueNotNullProperty = "ValueNotNull";

            #region Кнопка выгрузить
            ButtonInfo btInfoDownload = new ButtonInfo
                                        {
                                        ToolTip = "Выгрузить", 
                                            DataContext = viewModel, 
                                            Name = "Download",
                                            GlyphKind = GlyphKind.Download,
                                            IsLeft = false,
                                            Content = new Image()
                                                      {
                                                          Source = ImageResourceHelper.GetImage("Image/new_dalritor/GlyphKind_Download_16.png", "Dalritor.Common.Resource"),
                                                          Stretch = Stretch.Uniform, 
                                                          Width = 12,
                                                          Height = 12,
                                                          Margin = new Thickness(2, 0, 2,0)
                                                      }
                                        };
            // Bound to ValueNotNull alone, so saving a copy stays possible on read-only forms.
            btInfoDownload.SetBinding(UIElement.IsEnabledProperty, new Binding(valueNotNullProperty));

            btInfoDownload.Click += (sender, args) => SaveButtonClick(viewModel, sender, args);
            editor.Buttons.Add(btInfoDownload);
            #endregion

            #region Кнопка очистить
            // True only when both inputs are booleans, the first true and the second false; for
            // example ValueNotNull true with IsReadOnly true gives false, disabling the button.
            // The clear and view buttons share this converter.
            var gmbConverter = new GenericMultyConverter<bool>((objects) => objects[0] is bool && (bool) objects[0] && objects[1] is bool && !(bool) objects[1], null);
            ButtonInfo btInfoClear = new ButtonInfo
                                        {
                                        ToolTip = "Очистить", 
                                            DataContext = viewModel, 
                                            Name = "Clear",
                                            GlyphKind = GlyphKind.Cancel,
                                            IsLeft = false,
                                        };
            btInfoClear.SetBinding(UIElement.IsEnabledProperty, new MultiBinding
                                                            {
                                                            Bindings =
                                                                {
                                                                new Binding(valueNotNullProperty), new Binding(enableProperty)
                                                                },
                                                            Converter = gmbConverter
                                                            });


            btInfoClear.Click += (sender, args) => ClearButtonClick(viewModel, sender, args);
            editor.Buttons.Add(btInfoClear);
            #endregion

            #region Кнопка просмотра
            // Evaluated once at creation, so the icon and tooltip do not change later; a null view
            // model counts as editable.
            bool onlyView = viewModel != null && viewModel.ParentViewModel.IsEntityOpenedOnlyForView;
            ButtonInfo btInfoView = new ButtonInfo
                                    {
                                    ToolTip = string.Format("{0} выбранное значение", onlyView ? "Просмотреть" : "Редактировать"), 
                                        DataContext = viewModel, Name = "EditValue",
                                        GlyphKind = onlyView ? GlyphKind.Download : GlyphKind.Edit,
                                        IsLeft = true,
                                        Content = onlyView ? new Image
                                                             {
                                                                 Source = ImageResourceHelper.GetImage("Image/new_dalritor/GlyphKind_View_16.png", "Dalritor.Common.Resource"),
                                                                 Stretch = Stretch.Uniform,
                                                                 Width = 12,
                                                                 Height = 12,
                                                                 Margin = new Thickness(2, 0, 2, 0)
                                                             } : null
                                    };
            // Uses the same rule as the clear button, so viewing is also disabled while the form
            // is read-only.
            btInfoView.SetBinding(UIElement.IsEnabledProperty, new MultiBinding
                                                     {
                                                     Bindings =
                                                         {
                                                         new Binding(valueNotNullProperty), new Binding(enableProperty)
                                                         },
                                                     Converter = gmbConverter
                                                     });
            // The button is bound whenever a value is present and the form is editable.
            btInfoView.Click += (sender, args) =>
                                {
                                    // The getter and setter lambdas let the helper read the
                                    // current attachment and write back the edited one; the getter
                                    // yields null if Value is not an IAttachedFile.
                                    FileEditHelper.EditFile(() => viewModel?.Value as IAttachedFile, o => viewModel.Value = o, _fileEditService, _modelLogService, _uiApplicationService);
                                };
            editor.Buttons.Add(btInfoView);
            #endregion



            return editor;
        }
        #region [ Нажатия кнопок ]

        private void LoadButtonClick(EditorLayoutViewModel viewModel, object sender, RoutedEventArgs e)
        {
            // Cancelling or closing the dialog leaves the value unchanged.
            OpenFileDialog dialog = new OpenFileDialog();
            bool? dialogResult = dialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                string fileName = dialog.FileName;
                byte[] fileContents;
                // FileShare.ReadWrite allows opening a file that another process still has open
                // for writing; disposing the BinaryReader also closes this stream.
                var fileStream =  new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using (BinaryReader streamReader = new BinaryReader(fileStream))
                {
                    // The stream length is cast to int, so the whole file is read into memory in
                    // one call.
                    fileContents = streamReader.ReadBytes((int)fileStream.Length);
                }
                // The path is split into base name and extension without the dot; for example
                // "report.pdf" gives "report" and "pdf", and a file with no extension gives an
                // empty extension.
                var newFile = new UnsavedAttachedFile(Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName)?.Replace(".", ""), null, fileContents, _fileTable);
                // The new attachment replaces the old one only in the view model; nothing is
                // written to storage here.
                viewModel.Value= newFile;
            }
        }
        /// <summary>
        /// As an async void event handler, any exception other than the two caught below is not
        /// handled in this method.
        /// </summary>
        private async void SaveButtonClick(EditorLayoutViewModel viewModel, object sender, RoutedEventArgs e)
        {
            if (viewModel.Value == null)
                return;
            // The cast throws if Value holds something other than an IAttachedFile.
            var file = (IAttachedFile) viewModel.Value;
            SaveFileDialog dialog = new SaveFileDialog {OverwritePrompt = true};
            // For extension "pdf" the default name is "Name.pdf" and the filter offers "*.pdf"
            // first, then all files.
            dialog.FileName = string.Format("{0}.{1}", file.Name, file.Extension);
            dialog.Filter = string.Format("Файлы {0} (*.{0})|*.{0}|All files (*.*)|*.*", file.Extension);
            bool? dialogResult = dialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                string fileName = dialog.FileName;
                try
                {
                    // Awaiting keeps the UI thread free while the long operation writes the file;
                    // IO and access errors are shown to the user as messages.
                    await WpfFileHelper.SaveFile(fileName, file, _longOperationExecutor, _uiApplicationService);   
                }
                catch (IOException ex)
                {
                    _uiApplicationService.ShowError(ex.Message);
                }
                catch (UnauthorizedAccessException exception)
                {
                    _uiApplicationService.ShowError(exception.Message);
                }
            }
        }
        private void ClearButtonClick(EditorLayoutViewModel viewModel, object sender, RoutedEventArgs e)
        {
            // With Value null, ValueNotNull turns the download, clear and view buttons off.
            viewModel.Value = null;
        }
        #endregion
        /// <summary>
        /// The base sets the value first; the text is then set explicitly so the file name shows as
        /// soon as the form is filled.
        /// </summary>
        protected override void SetValue(FrameworkElement editor, EditorLayoutViewModel viewModel, IEntity entity, IRuntimePropertyInfo property, string prefix)
        {
            base.SetValue(editor, viewModel, entity, property, prefix);
            // Здесь надо поставить текущий файл (если он есть) в контрол грузчика
            if (viewModel.Value != null)
            {
                ButtonEdit edit = (ButtonEdit)editor;
                var attachedFile = (IAttachedFile) viewModel.Value;
                edit.Text = string.Format("{0}.{1}", attachedFile.Name, attachedFile.Extension);
            }
        }

        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property, EditorLayoutViewModel viewModel, string prefix = "")
        {
            // The editor's own DataContext is set here so that the "Value" binding resolves
            // against the view model.
            editor.DataContext = viewModel;
            // OneWay means the editor never writes back; all changes go through the button
            // handlers setting viewModel.Value.
            editor.SetBinding(BaseEdit.EditValueProperty, new Binding("Value")
            {
                Converter = new FileConverter(),
                Mode = BindingMode.OneWay,
            });
        }

        public override string Name
        {
            get
            {
                return "FileEdit";
            }
        }
        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }
        public override bool CanUseForType(EntityType entityType)
        {
            // Matched by the entity type's name rather than by its system type.
            return entityType.Name == "File";
        }
    }
}

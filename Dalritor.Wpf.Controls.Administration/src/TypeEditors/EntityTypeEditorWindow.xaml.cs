/*
 * Hosts the editor pages supplied by the view model in one window and ties each page to a ribbon
 * page. Init must run once DataContext holds an EntityTypeEditorViewModel, because every handler
 * reads ViewModel and _pagePairs. A page control is only added to the Content panel the first time
 * its ribbon page is selected. Saving validates, asks for tags and then saves each loaded page
 * with changes inside a long operation. Closing asks about unsaved pages, ends their edits and can
 * then run ProvideStructure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Validation;
using Dalritor.Wpf.Controls.TagsSelector;
using ValidationResultViewModel = Dalritor.Wpf.Controls.Validation.ValidationResultViewModel;

namespace Dalritor.Wpf.Controls.TypeEditors
{
    /// <summary>
    /// Interaction logic for EntityTypeEditorWindow.xaml
    /// </summary>
    public partial class EntityTypeEditorWindow
    {
        /// <summary>
        /// Pairs each page control with its view model; it stays null until Init fills it from
        /// ViewModel.GetPages().
        /// </summary>
        private Dictionary<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel> _pagePairs;

        public EntityTypeEditorWindow()
        {
            InitializeComponent();
        }

        public void Init()
        {
            _pagePairs = ViewModel.GetPages();

            foreach (var pair in _pagePairs)
            {
                BaseEntityTypeEditorPage editorPage = pair.Key;
                RibbonPage ribbonPage = editorPage.GetRibbonPage();
                // The selection handler reads this Tag back to find which page control to load.
                ribbonPage.Tag = editorPage;
                DefaultPageCategory.Pages.Add(ribbonPage);

                // Any change reported by a page view model refreshes the window title.
                pair.Value.Changed += OnPagePropertyChanged;
            }

            // Only loaded pages count toward unsaved changes, because a page that was never opened
            // has not been added to the window.
            ViewModel.HasChanges = () => _pagePairs.Keys.Any(page => page.IsLoaded && page.HasChanges);
        }

        private void OnPagePropertyChanged()
        {
            ViewModel.UpdateTitle();
        }

        /// <summary>
        /// Returns the page whose ribbon page is selected; if none is selected, FirstOrDefault
        /// yields a default pair whose Key is null.
        /// </summary>
        public IEntityTypeEditorPageContent ActivePage => _pagePairs.FirstOrDefault(p => p.Key.GetRibbonPage().IsSelected).Key;
        public EntityTypeEditorViewModel ViewModel => DataContext as EntityTypeEditorViewModel;

        /// <summary>
        /// The steps are ordered so that nothing is saved until validation passes, any warning is
        /// confirmed and tags are chosen; backing out at any step returns with no change made.
        /// </summary>
        async void SaveLayout_OnItemClick(object sender, ItemClickEventArgs e)
        {
            // Only view models of pages that have been loaded are candidates for saving.
            var pageViewModels = _pagePairs.Where(it => it.Key.IsLoaded).Select(it => it.Value).ToList();
            ValidationOnSaveResult validationResult = ViewModel.ValidateOnSave(out IEnumerable<ValidationModelResult> validationErrors);

            // The result is treated as flags, so Error and Warning can both be set at once.
            bool errorResult = (validationResult & ValidationOnSaveResult.Error) == ValidationOnSaveResult.Error;

            // Errors block the save outright unless the view model allows saving a model with
            // errors.
            if (errorResult && !ViewModel.AllowErrorModelSaving)
            {
                ValidationResultViewModel validationResultVm = new ValidationResultViewModel(validationErrors, ViewModel.UiApplicationService) { Text = "Сохранять изменения модели запрещено" };
                ValidationResultForm validationResultForm = new ValidationResultForm() { DataContext = validationResultVm };

                ViewModel.UiApplicationService.ShowDialog(validationResultForm, "Ошибка валидации", ButtonsType.Ok);
                return;
            }

            // Warnings, and errors when they are allowed, need an explicit Yes before the save
            // goes on.
            if ((validationResult & ValidationOnSaveResult.Warning) == ValidationOnSaveResult.Warning || (errorResult && ViewModel.AllowErrorModelSaving))
            {
                ValidationResultViewModel validationResultVm = new ValidationResultViewModel(validationErrors, ViewModel.UiApplicationService) { Text = "Вы уверены, что хотите продолжить?" };
                ValidationResultForm validationResultForm = new ValidationResultForm() { DataContext = validationResultVm };

                if (ViewModel.UiApplicationService.ShowDialog(validationResultForm, "Предупреждение валидации", ButtonsType.YesNo) != DalritorDialogResult.Yes)
                    return;
            }

            //Выбор тегов
            List<string> tags;
            // Closing or cancelling tag selection stops the save.
            if (!TagsSelectorViewModel.SelectTags(ViewModel.UiApplicationService, ViewModel.StructService.GetModel(), out tags))
                return;

            List<ValidationModelResult> allErrors = new List<ValidationModelResult>();
            // Pages are saved in dictionary order, and the first failed SaveChanges stops the
            // loop. Pages saved before the failure are not undone, and errors from every attempted
            // page are gathered.
            bool result = await ViewModel.LongOperationExecutor.ExecuteTaskAsync(status =>
            {
                status.Indeterminate = true;
                status.Title = "Сохранение изменений модели...";

                foreach (var pageViewModel in pageViewModels)
                {
                    if (pageViewModel.HasChanges)
                    {
                        IEnumerable<ValidationModelResult> errors;
                        bool saveChangesResult = pageViewModel.SaveChanges(out errors, tags, DateTime.Now);
                        allErrors.AddRange(errors);

                        if (!saveChangesResult)
                            return false;
                    }
                }

                return true;
            });

            // The status bars of this view model and of the main window are refreshed whether or
            // not the save succeeded.
            ViewModel.DalritorStatusBarViewModel.OnIsStatusProvideStructureVisibleChanged();
            (Application.Current.MainWindow.DataContext as MainWindowViewModel)?.DalritorStatusBarViewModel.OnIsStatusProvideStructureVisibleChanged();

            if (result)
            {
                // Only a fully successful save marks the model saved and reloads the pages.
                ViewModel.IsSaved = true;
                UpdateAll();
                ViewModel.UpdateTitle();
            }
            else
            {
                ValidationResultViewModel validationResultVm = new ValidationResultViewModel(allErrors, ViewModel.UiApplicationService);
                ValidationResultForm validationResultForm = new ValidationResultForm() { DataContext = validationResultVm };

                ViewModel.UiApplicationService.ShowDialog(validationResultForm, "Ошибки", ButtonsType.Ok);
            }
        }


        /// <summary>
        /// Reloads only pages already inserted into the window; unopened pages load fresh when
        /// first selected.
        /// </summary>
        public void UpdateAll()
        {
            foreach (BaseEntityTypeEditorPage page in _pagePairs.Keys)
            {
                if (page.IsLoaded)
                    page.UpdateModel();
            }
        }

        void Refresh_OnItemClick(object sender, ItemClickEventArgs e)
        {
            UpdateAll();
        }

        /// <summary>
        /// The handler is async void, so the framework reads e.Cancel when the first await is
        /// reached; the cancellation is therefore decided before anything is awaited.
        /// </summary>
        private async void EntityTypeEditorWindow_OnClosing(object sender, CancelEventArgs e)
        {
            var _pairsToSave = _pagePairs.Keys.Where(page => page.IsLoaded && page.HasChanges).ToArray();
            if (_pairsToSave.Any())
            {
                var tabNames = _pairsToSave.Select(page => "'" + page.GetRibbonPage().Caption + "'");
                // Picks the singular or plural message depending on whether one tab or several
                // tabs have changes.
                var tabList = string.Format(_pairsToSave.Length == 1
                    ? Wpf.Controls.Properties.Resources.OneTabChangesConfirmation
                    : Wpf.Controls.Properties.Resources.ManyTabsChangesConfirmation, string.Join(", ", tabNames));
                if (ViewModel.UiApplicationService.ShowMessageDialog(
                        tabList, Common.Resource.Properties.Resources.Warning,
                    buttonsType: ButtonsType.YesNo,
                    icon:IconType.Warning) != DalritorDialogResult.Yes)
                {
                    // On any answer other than Yes, closing is cancelled and the first unsaved tab
                    // is brought to the front.
                    e.Cancel = true;
                    _pairsToSave.First().GetRibbonPage().IsSelected = true;
                    return;
                }
            }

            // Runs only after the user has agreed to close, so the changed pages end their edits.
            foreach (BaseEntityTypeEditorPage page in _pagePairs.Keys)
            {
                if (page.IsLoaded && page.HasChanges)
                    page.EndEdit();
            }

            // After the edits end, the model may need ProvideStructure; running it is optional and
            // is not awaited before closing continues.
            if (ViewModel.StructService.GetModel().NeedPS)
            {
                if (ViewModel.UiApplicationService.ShowMessageDialog(
                        "В связи с изменениями в модели данных необходимо выполнить процедуру ProvideStructure", "Предупреждение",
                    buttonsType: ButtonsType.YesNo,
                    icon: IconType.Warning) == DalritorDialogResult.Yes)
                {
                    // The view model is stored in a local so the lambda keeps it while the window
                    // closes.
                    EntityTypeEditorViewModel viewModel = ViewModel;
                    await viewModel.LongOperationExecutor.ExecuteTaskAsync(status =>
                    {
                        status.Indeterminate = true;
                        status.Title = "Выполняется ProvideStructure";
                        viewModel.ProvideStructure(status);
                        return true;
                    });

                    ViewModel.DalritorStatusBarViewModel.OnIsStatusProvideStructureVisibleChanged();
                    ((MainWindowViewModel)Application.Current.MainWindow.DataContext).DalritorStatusBarViewModel.OnIsStatusProvideStructureVisibleChanged();
                }
            }
        }

        /// <summary>
        /// Loads a page lazily on its first selection; the IsLoaded check stops the same control
        /// from being added again.
        /// </summary>
        void Ribbon_OnSelectedPageChanged(object sender, RibbonPropertyChangedEventArgs e)
        {
            RibbonPage page = (RibbonPage)e.NewValue;
            if (page != null)
            {
                var pageContent = (BaseEntityTypeEditorPage)page.Tag;
                if (!pageContent.IsLoaded)
                {
                    // Visibility follows the ribbon page's IsSelected, so every loaded page stays
                    // in Content but only the selected one shows.
                    pageContent.SetBinding(VisibilityProperty, new Binding("IsSelected") { Source = page, Converter = new System.Windows.Controls.BooleanToVisibilityConverter() });
                    Content.Children.Add(pageContent);
                    pageContent.UpdateModel();
                }
            }
        }
    }
}

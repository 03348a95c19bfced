/*
 * View model of the generator window. The constructor loads every entity type model once into a
 * dictionary keyed by EntityType, then builds a tree of EntityTypeViewModel from the root models.
 * Toggling AreSimpleTypesVisible rebuilds that tree from the same dictionary without reloading.
 * Both commands pass the dictionary to CodeGenerationLogic: one copies the selected type's code to
 * the clipboard, and the other writes a file for each model that already has a wrapper class in
 * code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Common.UI;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Helpers;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.CodeGeneration
{
    class CodeGeneratorViewModel : ViewModelBase
    {
        readonly IUIApplicationService _uiApplicationService;
        readonly IDataStructService _dataStructService;
        /// <summary>
        /// Flat lookup of every model in all trees. CodeGenerationLogic also resolves property
        /// types through it, so it must cover the whole model and not just the visible nodes.
        /// </summary>
        readonly Dictionary<EntityType, EntityTypeModel> _allEntityTypeModels;

        EntityTypeViewModel _selectedEntityTypeViewModel;
        bool _areSimpleTypesVisible;

        public CodeGeneratorViewModel(IUIApplicationService uiApplicationService, IDataStructService dataStructService)
        {
            _uiApplicationService = uiApplicationService;
            _dataStructService = dataStructService;
            GenerateAllClassesCommand = new RelayCommand(DoGenerateAllClasses);
            GenerateOneClassCommand = new RelayCommand(DoGenerateOneClass, CanGenerateOneClass);
            _allEntityTypeModels = new Dictionary<EntityType, EntityTypeModel>();
            EntityTypeViewModels = new ObservableList<EntityTypeViewModel>();
            // Runs after both collections are created, because Refresh fills them.
            Refresh();
        }

        void Refresh()
        {
            EntityTypeModel[] treeRoots = EntityTypeModel.CreateModelTrees(_dataStructService);
            IEnumerable<EntityTypeModel> allEntityTypeModels = treeRoots.SelectMany(r => r.FlattenTree(m => m.ChildEntityTypes));
            foreach (EntityTypeModel model in allEntityTypeModels)
            {
                // The indexer assigns instead of calling Add, so a repeated EntityType overwrites
                // the earlier entry without throwing.
                _allEntityTypeModels[model.EntityType] = model;
            }

            RefreshEntityTypesViewModels();
        }

        void RefreshEntityTypesViewModels()
        {
            // Roots are the models without a parent; each view model builds its own subtree
            // recursively and passes the visibility flag down.
            IEnumerable<EntityTypeViewModel> rootEntityTypes = _allEntityTypeModels.Values
            .Where(m => m.ParentEntityType == null)
            .Select(m => new EntityTypeViewModel(m, _areSimpleTypesVisible));

            if (!_areSimpleTypesVisible)
            {
                // A simple root is hidden only when none of its subtypes survive the same filter.
                rootEntityTypes = rootEntityTypes.Where(EntityTypeViewModel.IsVisibleWhenSimpleTypesInvisible);
            }
            EntityTypeViewModels.ReplaceContents(rootEntityTypes);
        }

        public ICommand GenerateAllClassesCommand { get; }
        public RelayCommand GenerateOneClassCommand { get; }


        public ObservableList<EntityTypeViewModel> EntityTypeViewModels { get; }

        public EntityTypeViewModel SelectedEntityTypeViewModel
        {
            get { return _selectedEntityTypeViewModel; }
            set
            {
                if (SetPropertyValue(ref _selectedEntityTypeViewModel, value, nameof(SelectedEntityTypeViewModel)))
                {
                    // CanGenerateOneClass depends only on the selection, so the command is told to
                    // re-query here; otherwise its button would keep its old enabled state.
                    GenerateOneClassCommand.OnCanExecuteChanged(null);
                }
            }
        }

        public bool AreSimpleTypesVisible
        {
            get { return _areSimpleTypesVisible; }
            set
            {
                if (SetPropertyValue(ref _areSimpleTypesVisible, value, nameof(AreSimpleTypesVisible)))
                {
                    RefreshEntityTypesViewModels();
                }
            }
        }

        void DoGenerateOneClass()
        {
            string code = CodeGenerationLogic.GenerateCode(SelectedEntityTypeViewModel.EntityTypeModel, _allEntityTypeModels);
            System.Windows.Clipboard.SetText(code);
        }

        bool CanGenerateOneClass()
        {
            // CanBeGenerated excludes simple types and the root type.
            return SelectedEntityTypeViewModel != null && SelectedEntityTypeViewModel.EntityTypeModel.CanBeGenerated;
        }

        void DoGenerateAllClasses()
        {
            var folderBrowserDialog = new FolderBrowserDialog
            {
                Description = @"Выберите папку, в которую будут помещены созданные файлы с кодом.",
                ShowNewFolderButton = true,
                RootFolder = Environment.SpecialFolder.MyComputer
            };
            if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string outputFolder = folderBrowserDialog.SelectedPath;
            IEnumerable<EntityTypeModel> sortedEntityTypeModels = _allEntityTypeModels.Values
                .Where(m => m.HasRegisteredWrapperInCode == true)
                .OrderBy(m => m.GetClassName());
            foreach (EntityTypeModel model in sortedEntityTypeModels)
            {
                string code = CodeGenerationLogic.GenerateCode(model, _allEntityTypeModels);
                // Nests the folders by project and namespace, for example Dalritor.Core.DataStruct
                // gives folder\Dalritor.Core\DataStruct.
                string directory = Path.Combine(new[] {outputFolder}.Concat(model.GetPath()).ToArray());
                // CreateDirectory does nothing for folders that already exist, and File.CreateText
                // overwrites an existing file of the same name.
                Directory.CreateDirectory(directory);
                using (StreamWriter writer = File.CreateText(Path.Combine(directory, model.Class.Name + ".generated.cs")))
                {
                    writer.Write(code);
                }
            }
            // Shown only after every file is written; cancelling the dialog returns earlier
            // without a message.
            _uiApplicationService.ShowMessage("Готово");
        }
    }
}

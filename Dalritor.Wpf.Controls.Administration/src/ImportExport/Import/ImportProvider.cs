/*
 * Imports rows from a user-chosen data source into an entity repository. InternalImport leads the
 * user through source, table and column-mapping dialogs, then passes the mapping to ImportData.
 * ImportData builds entities inside a long operation through InternalImportData, screens them for
 * duplicates with AllowAddEntity, saves what remains and shows a summary. Each row is filled
 * column by column through SetEntityValue, then by formulas and fuzzy array items, and is then
 * checked for array gaps, validation and the import condition. References to entities created by
 * other rows of the same import are parked in _deferredData and resolved at the end by
 * TrySetDeferredData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ExtendedPropertyInfos;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Service;
using Dalritor.Core.LongOperation;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.ImportExport.Wpf;
using Dalritor.Wpf.Controls.Properties;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.DataStruct.Services;
using Dalritor.ModelServices;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.ImportExport.Import
{
    public class ImportProvider
    {
        #region Fields

        private readonly IUIApplicationService _uiApplicationService;
        private readonly IConfigurationService _configurationService;
        private readonly IModelLogService _modelLogService;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IExpressionConverter _expressionConverter;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IExpressionValidator _expressionValidator;

        /// <summary>
        /// Row counters for the result dialog. InternalImportData resets them at the start of each
        /// run, and _rowsAdded is adjusted in three places: InternalImportData, TrySetDeferredData
        /// and ImportData.
        /// </summary>
        private int _rowsTotal;
        private int _rowsAdded;
        private int _rowsUpdated;
        private int _rowsIgnored;
        /// <summary>
        /// Checked and reset at the top of each row iteration, so a set flag ends the current row
        /// loop once and then clears itself.
        /// </summary>
        private bool _operationCanceled;
        /// <summary>
        /// Gates AddDeferredData. TrySetDeferredData turns it off while it runs and turns it back
        /// on afterwards in a finally block.
        /// </summary>
        private bool _isDeferredDataSaving;
        private bool _saveEntities = true;

        /// <summary>
        /// Known entities keyed by a ComparableEntity built over importOptions.PropertiesMap.Keys.
        /// Keys are built from the same property set everywhere, so a lookup matches them by those
        /// properties. The map is filled from the repository and then grows with each newly
        /// accepted entity, so later rows can be matched against earlier rows of the same import.
        /// </summary>
        private readonly Dictionary<ComparableEntity, IEntity> _existingEntities = new Dictionary<ComparableEntity, IEntity>();
        /// <summary>
        /// Per-row item entities for fuzzy arrays, keyed by the array's SystemName and paired with
        /// the array's property info. The map is cleared at the start of every row, and
        /// AllowAddEntity reads the entries left by the last row processed.
        /// </summary>
        private readonly Dictionary<string, KeyValuePair<ImportPropertyInfo, IEntity>> _fuzzyArrayItems =
            new Dictionary<string, KeyValuePair<ImportPropertyInfo, IEntity>>();
        /// <summary>
        /// Failed row index paired with the display text; the key is used only to sort the messages
        /// by row for the result dialog.
        /// </summary>
        private readonly List<KeyValuePair<int, string>> _rowsFailed = new List<KeyValuePair<int, string>>();
        /// <summary>
        /// Entities whose reference values could not be found yet, each with the list of pending
        /// assignments. An entity present here is not added to the result during the row loop.
        /// </summary>
        private readonly Dictionary<IEntity, List<DeferredData>> _deferredData = new Dictionary<IEntity, List<DeferredData>>();

        #endregion

        #region Constructors

        public ImportProvider(IUIApplicationService uiApplicationService, IConfigurationService configurationService,
                              IModelLogService modelLogService, IEntityManager entityManager, IExpressionEvaluator expressionEvaluator,
                              IExpressionEditorFactory expressionEditorFactory, IExpressionParsing expressionParsing, IUIEntityManager uiEntityManager,
                              IExpressionConverter expressionConverter, ILongOperationExecutor longOperationExecutor,
                              IExpressionValidator expressionValidator)
        {
            _uiApplicationService = uiApplicationService;
            _configurationService = configurationService;
            _modelLogService = modelLogService;
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _expressionEditorFactory = expressionEditorFactory;
            _expressionParsing = expressionParsing;
            _uiEntityManager = uiEntityManager;
            _expressionConverter = expressionConverter;
            _longOperationExecutor = longOperationExecutor;
            _expressionValidator = expressionValidator;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Entry point: resets the save flag and runs the full dialog-driven import. It returns
        /// null when the entity type is abstract or when the user cancels any dialog, and otherwise
        /// returns the chosen source format. The cancel flag is discarded here.
        /// </summary>
        public DataFormatType? Import(IEntitiesRepository<IEntity> entitiesRepository)
        {
            _saveEntities = true;
            var importCanceled = false;
            return InternalImport(entitiesRepository, out importCanceled);
        }

        /// <summary>
        /// The dialogs run in a fixed order, each feeding the next: the source dialog yields a
        /// DataSet, the table dialog picks a DataTable, and the columns dialog produces the
        /// ImportOptions that drive ImportData.
        /// </summary>
        private DataFormatType? InternalImport(IEntitiesRepository<IEntity> entitiesRepository, out bool importCanceled)
        {
            importCanceled = false;
            var entityType = entitiesRepository.Settings.CollectionItemEntityType;
            // Abstract types cannot be instantiated by CreateEntity later, so the import stops
            // before any dialog is shown.
            if (entityType.IsAbstractType())
            {
                _uiApplicationService.ShowMessageDialog(
                                                        string.Format(Resources.Import_CannotImportAbstractType, 
                                                        entityType.GetCaption()), 
                                                        Resources.Import_Import);
                return null;
            }

            var dataFormatType = DataFormatType.Xls;
            var isValid = false;
            DataSet dataSet = null;
            // A dialog result of null (closed) or false (cancelled) both count as a cancel.
            Func<bool?, bool> skipImport = res =>
            {
                return res == null || res == false;
            };

            // The source dialog repeats until it yields a usable DataSet, or until the user
            // cancels. Exceptions thrown while building or reading the source are shown with their
            // text, and the dialog is opened again.
            while (!isValid)
            {
                var message = string.Empty;
                try
                {
                    var viewModel = new ImportSourceViewModel(_configurationService);
                    var window = new ImportSourceWindow(_uiApplicationService) { DataContext = viewModel };
                    var dialogResult = _uiApplicationService.ShowWpfDialog(window);
                    if(skipImport(dialogResult))
                    {
                        importCanceled = true;
                        return null;
                    }

                    dataFormatType = viewModel.DataFormatType;
                    dataSet = viewModel.SourceDataSet;
                    isValid = true;
                }
                catch (Exception ex)
                {
                    message = Resources.Error_InvalidData + "\n\n" + ex.Message;
                    isValid = false;
                }

                if (isValid)
                {
                    // A source that loads without error but has no tables is rejected as well, so
                    // dataSet is non-null with at least one table once the loop ends.
                    if (dataSet == null || dataSet.Tables.Count == 0)
                    {
                        message = Resources.Error_InvalidData;
                        isValid = false;
                    }
                }

                if (!isValid)
                {
                    _uiApplicationService.ShowMessage(message, Resources.Message_Import);
                }
            }

            // SQL sources come with typed columns and are taken as they are.
            if (DataFormatType.Sql != dataFormatType)
            {
                dataSet.EvaluateColumnTypes();
            }

            DataTable dataTable;
            // A table choice is only offered for non-spreadsheet sources with more than one table.
            // Spreadsheet sources and single-table sources always use the first table.
            if (DataFormatType.Xls != dataFormatType && dataSet.Tables.Count != 1)
            {
                bool? dialogResult;

                var viewModel = new ImportTableViewModel(dataSet);
                var window = new ImportTableWindow 
                             { 
                                 DataContext = viewModel 
                             };
                dialogResult = _uiApplicationService.ShowWpfDialog(window);
                if(skipImport(dialogResult))
                {
                    importCanceled = true;
                    return null;
                }

                dataTable = viewModel.ResultTable;
                // The chosen table gets its column types evaluated again from its own rows.
                dataTable.EvaluateColumnTypes(dataTable.Rows.Cast<DataRow>());
            }
            else
            {
                dataTable = dataSet.Tables[0]; 
            }
            
            bool? columnsDialogResult;
            var columnsViewModel = new ImportColumnsViewModel(entitiesRepository, dataTable, _entityManager,
                _expressionConverter, _expressionEditorFactory, _expressionParsing, _expressionEvaluator);
            var columnsWindow = new ImportColumnsWindow(_uiApplicationService) { DataContext = columnsViewModel };
            columnsDialogResult = _uiApplicationService.ShowWpfDialog(columnsWindow);
            if(skipImport(columnsDialogResult))
            {
                importCanceled = true;
                return null;
            }

            ((ILogService)_modelLogService).AddLogAction(LogAction.ImportData,
                LogMessage.GetMessage(entityType.GetCaption(), ImportActivity.ImportStart));

            // ImportData is async void, so it runs only until its first await and control then
            // comes back here. The format is returned while the long operation, saving and result
            // dialog may still be pending.
            ImportData(columnsViewModel.ImportOptions);
            return dataFormatType;
        }

        #endregion

        /// <summary>
        /// The entities accepted by the duplicate screening in the last ImportData run; it is
        /// assigned before any saving happens.
        /// </summary>
        public IEnumerable<IEntity> EntitiesForSave { get; private set; }

        /// <summary>
        /// Runs the row import as a long operation, then screens each built entity against
        /// _existingEntities. Accepted entities are saved in one call, and the result counts are
        /// shown.
        /// </summary>
        private async void ImportData(ImportOptions importOptions)
        {
            var currentEntities = await _longOperationExecutor.ExecuteTaskAsync(status =>
            {
                status.Indeterminate = true;
                status.Title = "Создание импортируемых объектов";
                return InternalImportData(importOptions);
            });
            
            var entities = new List<IEntity>();
            foreach (var entity in currentEntities)
            {
                var comparableEntity = new ComparableEntity(entity, importOptions.PropertiesMap.Keys);
                // InternalImportData already counted this entity as added, so an entity that is
                // ignored or merged into an existing one is taken back out of the added count.
                // Example: 5 rows built and 2 duplicates updated leaves _rowsAdded at 3 and
                // _rowsUpdated at 2.
                if (!AllowAddEntity(entity, importOptions, comparableEntity))
                {
                    _rowsAdded--;
                    continue;
                }

                entities.Add(entity);
            }

            EntitiesForSave = entities;
            if (_saveEntities)
            {
                _uiEntityManager.SaveEntities(EntitiesForSave, true, false);

                // This covers every entity registered in _existingEntities, which by now includes
                // both the repository's entities and the newly accepted ones.
                foreach (var importedEntity in _existingEntities)
                {
                    importedEntity.Value.RejectChanges();
                }
            }

            var resultViewModel = new ImportResultViewModel(_rowsTotal, _rowsAdded, _rowsUpdated, _rowsIgnored,
                                                            _rowsFailed.OrderBy(it => it.Key).Select(it => it.Value).ToList());
            var resultWindow = new ImportResultWindow { DataContext = resultViewModel };
            _uiApplicationService.ShowWpfDialog(resultWindow);
        }

        /// <summary>
        /// Builds one entity per selected row index and returns the rows that passed plus those
        /// whose deferred references resolved. Failures go to _rowsFailed instead of stopping the
        /// import.
        /// </summary>
        private IEnumerable<IEntity> InternalImportData(ImportOptions importOptions)
        {
            var message = default(string);
            _rowsTotal = _rowsAdded = _rowsUpdated = _rowsIgnored = 0;
            _rowsFailed.Clear();

            InitDeferredData();
            var entities = new List<IEntity>();
            var propertiesForImport = new List<ImportPropertyInfo>();
            // Only mapped properties, those with a source column, take part in array index
            // compaction.
            foreach (var item in importOptions.PropertiesMap)
            {
                if(item.Value == null)
                {
                    continue;
                }

                propertiesForImport.Add(item.Key);
            }

            FixArrayIndices(propertiesForImport);
            var newEntities = new List<IEntity>();
            // The duplicate map is rebuilt from the repository on every run, so entities from a
            // previous run do not leak into this one.
            _existingEntities.Clear();
            foreach (var entity in importOptions.EntitiesRepository.GetEntities())
            {
                _existingEntities[new ComparableEntity(entity, importOptions.PropertiesMap.Keys)] = entity;
            }

            foreach (int rowIndex in importOptions.RowIndices)
            {
                if (_operationCanceled)
                {
                    _operationCanceled = false;
                    break;
                }
                
                // Fuzzy array items belong to a single row, so a fresh set is started for each
                // row.
                _fuzzyArrayItems.Clear();
                _rowsTotal++;
                // A new entity is created even for rows that later fail; it is simply never added
                // to the result.
                var entity = _entityManager.CreateEntity(importOptions.EntitiesRepository.Settings.CollectionItemEntityType);
                try
                {
                    // Очищаем все массивы
                    foreach (var item in importOptions.PropertiesMap)
                    {
                        // Array properties fed by a column or a formula are emptied first, so the
                        // row's values replace the array contents instead of mixing with what the
                        // new entity starts with.
                        if (item.Key.IsAnyArray)
                        {
                            if (item.Value != null || !item.Key.Formula.IsEmpty())
                            {
                                item.Key.ClearArrayValue(entity);
                            }
                        }
                    }
                    // Применяем фильтр создания объектов
                    importOptions.EntitiesRepository.Settings.Filter.ApplyTo(entity);
                    // The creation filter has been applied before any column is written, so mapped
                    // columns override the values the filter set.
                    message = null;
                    // OrderBy is stable, so id properties (key -1) come first and all other
                    // properties (key 1) keep their mapping order.
                    foreach (var pair in importOptions.PropertiesMap.OrderBy(
                                                                             pair => ((PathPropertyInfo) pair.Key).
                                                                                         FinalPropertyInfo.IsIdProperty()
                                                                                 ? -1
                                                                                 : 1)) // что бы id задавался в первую очередь
                    {
                        // Unmapped properties are skipped here, and so are formula properties,
                        // which are computed after all columns.
                        if (pair.Value == null || !pair.Key.Formula.IsEmpty())
                        {
                            continue;
                        }

                        // SetEntityValue returns null on success and a message on failure. It
                        // returns an empty string when it defers a reference, which is not an
                        // error, so the row goes on.
                        message = SetEntityValue(
                                                 importOptions, GetEntityForImport(entity, pair),
                                                 GetPropertyInfoForImport(pair.Key),
                                                 importOptions.DataTable.Rows[rowIndex][pair.Value],
                                                 pair.Value.ExtendedProperties[ColumnTypeUtils.REF_PROPERTY_EXT_PROPERTY] as string, rowIndex);
                        if (!string.IsNullOrEmpty(message))
                        {
                            ImportExceptionHandler(rowIndex, entity, message);
                            break;
                        }
                    }

                    // The first failed column stops the row, and the entity is dropped.
                    if (!string.IsNullOrEmpty(message))
                    {
                        continue;
                    }

                    //Расчитываем формулы
                    foreach (var pair in importOptions.PropertiesMap)
                    {
                        if (pair.Key.Formula.IsEmpty())
                        {
                            continue;
                        }

                        message = SetEntityFormulaValue(GetEntityForImport(entity, pair), GetPropertyInfoForImport(pair.Key),
                                                        pair.Key.Formula, _expressionEvaluator);
                        if (message != null)
                        {
                            ImportExceptionHandler(rowIndex, entity, message);
                        }
                    }

                    // Each row's fuzzy item entity is appended to its array. With ClearAndAppend
                    // the array is emptied first, so only this row's item remains.
                    foreach (var item in _fuzzyArrayItems)
                    {
                        var array = item.Value.Key.GetValue(entity, true) as IArrayType<IEntity>;
                        if(array != null)
                        {
                            if (importOptions.FuzzyArrayImportActionType ==
                                FuzzyArrayImportActionType.ClearAndAppend)
                            {
                                array.Clear();
                            }

                            array.Add(item.Value.Value);
                            item.Value.Key.SetValue(entity, array);
                        }
                    }
                    
                    // Проверка на пустые элементы массива - т.к. такие элементы не создаются.
                    message = CheckArrayEmptyItems(entity, importOptions.PropertiesMap.Keys);
                    if (message != null)
                    {
                        ImportExceptionHandler(rowIndex, entity, message);
                        continue;
                    }

                    var brokenRuleArgs = new BrokenRuleArgs();
                    // Проверка заполнения объекта
                    if (!entity.Validate(_expressionEvaluator, _expressionParsing, _expressionConverter, _expressionValidator, brokenRuleArgs))
                    {
                        ImportExceptionHandler(rowIndex, entity, brokenRuleArgs.Description);
                        message = brokenRuleArgs.Description;
                        continue;
                    }

                    // Проверка выполнения условия на объект
                    var condition = _expressionEvaluator.Evaluate(importOptions.Condition, entity, out message);
                    if (message != null)
                    {
                        ImportExceptionHandler(rowIndex, entity, message);
                        continue;
                    }

                    // Only an explicit false rejects the row. A non-bool result is let through,
                    // and so is a null result without a message.
                    if (condition is bool && !(bool)condition)
                    {
                        ImportExceptionHandler(rowIndex, entity, Resources.Error_ConditionNotSatisfied);
                        message = Resources.Error_ConditionNotSatisfied;
                        continue;
                    }

                    // Entities with a non-empty text form become candidates that deferred
                    // references can point to in TrySetDeferredData.
                    if(!string.IsNullOrEmpty(entity.ToString()))
                    {
                        newEntities.Add(entity);
                    }

                    // Rows waiting on deferred references are neither counted nor returned here.
                    // TrySetDeferredData adds them if every reference resolves.
                    if (!_deferredData.ContainsKey(entity))
                    {
                        _rowsAdded++;
                        entities.Add(entity);
                    }
                }
                catch (Exception ex)
                {
                    message = string.Format("{0} - {1}", Resources.Error_UndefinedError, ex.Message);
                    ImportExceptionHandler(rowIndex, entity, message);
                }
            }

            var importedEntities = new List<IEntity>(entities);
            // Deferred rows are resolved against this run's new entities and appended after the
            // directly imported ones.
            importedEntities.AddRange(TrySetDeferredData(newEntities));

            return importedEntities;
        }

        /// <summary>
        /// Records a row failure with a 1-based row number in the text, so index 0 shows as "1:
        /// error". Any deferred assignments for the entity are dropped, so a failed row cannot be
        /// added later by TrySetDeferredData.
        /// </summary>
        private void ImportExceptionHandler(int row, IEntity entity, string error)
        {
            _rowsFailed.Add(new KeyValuePair<int, string>(row, string.Format("{0}: {1}", row + 1, error)));
            if (_deferredData.ContainsKey(entity))
            {
                _deferredData.Remove(entity);
            }
        }

        /// <summary>
        /// For fuzzy array properties, returns the row's item entity for that array, creating it
        /// from the array's element type on first use. All columns of the same array in the row
        /// therefore write into one item. Other properties write to the row entity.
        /// </summary>
        private IEntity GetEntityForImport(IEntity entity, KeyValuePair<ImportPropertyInfo, DataColumn> pair)
        {
            IEntity result;
            if (pair.Key.IsFuzzyArrayProperty)
            {
                var fuzzyArrayItemPair = pair.Key.FuzzyArray;
                if (!_fuzzyArrayItems.ContainsKey(fuzzyArrayItemPair.SystemName))
                {
                    var importEntity =
                        _entityManager.CreateEntity(
                            pair.Key.FuzzyArrayProperty.GetArrayElementType());
                    _fuzzyArrayItems.Add(fuzzyArrayItemPair.SystemName,
                                         new KeyValuePair<ImportPropertyInfo, IEntity>(fuzzyArrayItemPair, importEntity));
                }
                result = _fuzzyArrayItems[fuzzyArrayItemPair.SystemName].Value;
            }
            else
            {
                result = entity;
            }
            return result;
        }

        /// <summary>
        /// Pairs with GetEntityForImport: for fuzzy properties the item-level property is used, so
        /// the value lands on the item entity rather than the row entity.
        /// </summary>
        private ImportPropertyInfo GetPropertyInfoForImport(ImportPropertyInfo propertyInfo)
        {
            if (propertyInfo.IsFuzzyArrayProperty)
            {
                return propertyInfo.FuzzyArrayItem;
            }

            return propertyInfo;
        }

        /// <summary>
        /// Returns true when the entity should be saved as new. It returns false when the entity is
        /// ignored or merged into an existing match, and in that case updates _rowsIgnored or
        /// _rowsUpdated. Accepted entities are registered as known, so a later row equal to this
        /// one counts as a duplicate.
        /// </summary>
        private bool AllowAddEntity(IEntity entity, ImportOptions importOptions, ComparableEntity comparableEntity)
        {
            var duplicateActionType = importOptions.DuplicateActionType;
            switch (duplicateActionType)
            {
                // With Add, no duplicate check is done and every entity is accepted.
                case DuplicateActionType.Add:
                    break;
                default:
                    // Если есть совпадения по уникальности
                    if (_existingEntities.ContainsKey(comparableEntity))
                    {
                        // Запрашиваем действие пользователя если оно не было заранее указано
                        if (importOptions.DuplicateActionType == DuplicateActionType.Warning)
                        {
                            // The user picks an action for this duplicate. If they apply it to the
                            // rest, the options change for all later entities of this ImportData
                            // pass. An Add or Warning answer falls through and the entity is
                            // accepted.
                            var viewModel = new ImportDuplicateActionViewModel(
                                string.Format(Resources.Message_DuplicateFound, entity),
                                !importOptions.HasUniquenessByUID);
                            var window = new ImportDuplicateActionWindow {DataContext = viewModel};
                            _uiApplicationService.ShowWpfDialog(window);
                            duplicateActionType = viewModel.DuplicateActionType;
                            if (viewModel.IsApplyForOther)
                            {
                                importOptions.DuplicateActionType = duplicateActionType;
                            }
                        }
                        if (duplicateActionType == DuplicateActionType.Ignore)
                        {
                            _rowsIgnored++;
                            return false;
                        }
                        if (duplicateActionType == DuplicateActionType.Update ||
                            duplicateActionType == DuplicateActionType.UpdateExistingEntitiesOnly)
                        {
                            var processedFuzzyArrays = new HashSet<string>();
                            // Обновляем данные
                            foreach (var pair in importOptions.PropertiesMap)
                            {
                                // Key properties identify the match, so they are not copied unless
                                // uniqueness is by UID.
                                if(pair.Key.IsKey && !importOptions.HasUniquenessByUID)
                                {
                                    continue;
                                }

                                if (pair.Value == null && pair.Key.Formula.IsEmpty())
                                {
                                    continue;
                                }
                                
                                // Fuzzy arrays are merged once per array even when several columns
                                // map to it. The row's array items are appended to the existing
                                // entity's array, which is cleared first under ClearAndAppend. The
                                // check against _fuzzyArrayItems uses the entries left by the last
                                // built row.
                                if (pair.Key.IsFuzzyArrayProperty)
                                {
                                    var arraySystemName = pair.Key.FuzzyArray.SystemName;
                                    if (_fuzzyArrayItems.ContainsKey(arraySystemName) &&
                                        !processedFuzzyArrays.Contains(arraySystemName))
                                    {
                                        processedFuzzyArrays.Add(arraySystemName);
                                        var currentArray =
                                            _fuzzyArrayItems[arraySystemName].Key.GetValue(entity, true) as
                                            IArrayType<IEntity>;
                                        var existingArray =
                                            _fuzzyArrayItems[arraySystemName].Key.GetValue(
                                                _existingEntities[comparableEntity], true) as IArrayType<IEntity>;
                                        if (currentArray != null && existingArray != null)
                                        {
                                            if (importOptions.FuzzyArrayImportActionType ==
                                                FuzzyArrayImportActionType.ClearAndAppend)
                                            {
                                                existingArray.Clear();
                                            }

                                            foreach (var el in currentArray)
                                            {
                                                existingArray.Add(el);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Plain properties are copied from the imported entity onto
                                    // the existing match, and the match is then saved.
                                    pair.Key.SetValue(_existingEntities[comparableEntity], pair.Key.GetValue(entity));
                                }
                            }

                            _existingEntities[comparableEntity].Save(true);
                            _rowsUpdated++;
                            // Уже существующий объект обновили, импортируюцю данные не добавляем.
                            return false;
                        }
                    }
                        // Если загружают только существующие экземпляры
                    else if (duplicateActionType == DuplicateActionType.UpdateExistingEntitiesOnly)
                    {
                        _rowsIgnored++;
                        return false;
                    }
                    break;
            }

            _existingEntities[comparableEntity] = entity;
            return true;
        }

        /// <summary>
        /// Converts one cell value and assigns it. It returns null on success, an empty string when
        /// a self-referencing lookup was deferred, and an error text on failure. Any exception
        /// becomes a generic set-failed message.
        /// </summary>
        private string SetEntityValue(ImportOptions importOptions, IEntity entity, ImportPropertyInfo propertyInfo, object value, 
                                      string referenceProperty, int row)
        {
            try
            {
                if (value is DBNull)
                {
                    value = null;
                }

                var currValue = propertyInfo.GetValue(entity);

                // Empty cells (DBNull, null, or an empty string for a non-string property) only
                // write null when the current value is already null. A value set earlier, for
                // example by the creation filter, is kept.
                if (value == null ||
                    ((value is string) && string.IsNullOrEmpty((string) value) &&
                     propertyInfo.Type.SystemType != typeof (string)))
                {
                    if (currValue == null)
                    {
                        propertyInfo.SetValue(entity, null);
                    }
                    return null;
                }

                if (value is string)
                {
                    value = FixInvalidSymbols((string) value);
                }
                
                if(!propertyInfo.Type.IsReferenceType)
                {
                    // Non-string cell values and string properties are assigned as text. A string
                    // cell for a typed property is parsed with the converter of the final property
                    // type, so "42" becomes 42 for an integer property, and an unparsable string
                    // throws into the catch.
                    if (!(value is string) || propertyInfo.Type.SystemType == typeof (string))
                    {
                        propertyInfo.SetValue(entity, value.ToString());
                    }
                    else
                    {
                        propertyInfo.SetValue(entity,
                                              TypeDescriptor.GetConverter(propertyInfo.FinalPropertyInfo.PropertyType.SystemType).
                                              ConvertFromString(value.ToString()));
                    }
                }
                else if (propertyInfo.Type is ReferenceModelEntityType)
                {
                    // Looks up the referenced entity by its unique formula, optionally on the
                    // column's reference property.
                    var refEntity = Utils.GetRefEntity(propertyInfo.Type,
                                                       propertyInfo.GetUniqueFormulaFilter(value.ToString(), referenceProperty),
                                                       _entityManager);
                    if (refEntity != null)
                    {
                        propertyInfo.SetValue(entity, refEntity);
                    }
                    else
                    {
                        // Бывает, аналогичные значения идут в Excel несколько раз подряд. Это не удобно для пользователя, поэтому копируем уже созданные объекты.
                        if (propertyInfo.Type == importOptions.EntitiesRepository.Settings.CollectionItemEntityType)
                        {
                            AddDeferredData(entity, propertyInfo, referenceProperty, value, row);
                            return string.Empty;
                        }
                        else
                        {
                            return string.Format(Resources.Error_ReferencePropertyValueSetFailed, value, propertyInfo.DisplayName);
                        }
                    }
                }
            }
            catch
            {
                return string.Format(Resources.Error_PropertyValueSetFailed, value, propertyInfo.DisplayName);
            }
            return null;
        }

        /// <summary>
        /// Evaluates the formula against the property's owning entity and assigns the result. A
        /// non-empty evaluator message is returned as is, and an exception becomes a formula-failed
        /// message.
        /// </summary>
        private static string SetEntityFormulaValue(IEntity entity, ImportPropertyInfo propertyInfo, Expression formula,
                                                    IExpressionEvaluator expressionEvaluator)
        {
            try
            {
                string message;
                var value = expressionEvaluator.Evaluate(formula, propertyInfo.GetOwnerEntity(entity), out message);
                if (!string.IsNullOrEmpty(message))
                {
                    return message;
                }
                propertyInfo.SetValue(entity, value);
            }
            catch
            {
                return string.Format(Resources.Error_PropertyExpressionFailed, propertyInfo.DisplayName);
            }
            return null;
        }

        /// <summary>
        /// Renumbers fixed array indices per array property into a dense range in order of first
        /// appearance. Example: indices 3, 7, 3 for one array become 0, 1, 0. The dictionary's
        /// current Count supplies the next free index. Fuzzy arrays are skipped, and the indices
        /// are changed in place on the shared property infos.
        /// </summary>
        private static void FixArrayIndices(IEnumerable<ImportPropertyInfo> propertyInfos)
        {
            var arrayIndices = new Dictionary<IRuntimePropertyInfo, Dictionary<int, int>>();
            foreach (ImportPropertyInfo propertyInfo in propertyInfos)
            {
                foreach (IndexedEntityPropertyInfo indexedEntityPropertyInfo in propertyInfo.PropertyInfos)
                {
                    if (indexedEntityPropertyInfo.PropertyInfo.IsArrayTypeProperty() && !indexedEntityPropertyInfo.IsFuzzyArray)
                    {
                        if (!arrayIndices.ContainsKey(indexedEntityPropertyInfo.PropertyInfo))
                        {
                            arrayIndices.Add(indexedEntityPropertyInfo.PropertyInfo, new Dictionary<int, int>());
                        }

                        if (!arrayIndices[indexedEntityPropertyInfo.PropertyInfo].ContainsKey(indexedEntityPropertyInfo.Index))
                        {
                            arrayIndices[indexedEntityPropertyInfo.PropertyInfo].Add(indexedEntityPropertyInfo.Index,
                                                                                     arrayIndices[
                                                                                         indexedEntityPropertyInfo.
                                                                                             PropertyInfo].Count);
                        }

                        indexedEntityPropertyInfo.Index = arrayIndices[indexedEntityPropertyInfo.PropertyInfo][
                            indexedEntityPropertyInfo.Index];
                    }
                }
            }
        }

        /// <summary>
        /// Each key found in a cell string is replaced by its value before conversion.
        /// </summary>
        private static readonly Dictionary<string, string> _invalidSymbolsMap = new Dictionary<string, string> { { "÷", "-" } };

        private static string FixInvalidSymbols(string str)
        {
            // Applies every replacement in turn; for example "1÷5" becomes "1-5".
            return _invalidSymbolsMap.Aggregate(str, (current, pair) => current.Replace(pair.Key, pair.Value));
        }

        /// <summary>
        /// Finds fixed arrays that have an empty or null item before their last non-empty one,
        /// because such gaps are not created. Trailing empty items are allowed. Example: [a, empty,
        /// b, null] stops at b (index 2), finds index 1 empty and returns an error. For [null,
        /// null] lastIndex ends at -1 and nothing is checked.
        /// </summary>
        private string CheckArrayEmptyItems(IEntity entity, IEnumerable<ImportPropertyInfo> properties)
        {
            var arrays = new HashSet<IArrayType<IEntity>>();
            foreach (var property in properties)
            {
                var systemNamesBuilder = new StringBuilder();
                foreach (var indexedEntityPropertyInfo in property.PropertyInfos)
                {
                    if (systemNamesBuilder.Length > 0)
                    {
                        systemNamesBuilder.Append('.');
                    }
                    // The path grows one segment at a time, so each array met along a property's
                    // path is resolved from the root entity.
                    systemNamesBuilder.Append(indexedEntityPropertyInfo);
                    if (indexedEntityPropertyInfo.PropertyInfo.IsArrayTypeProperty() && !indexedEntityPropertyInfo.IsFuzzyArray)
                    {
                        var path = PathPropertyInfo.FromString(entity.EntityType, systemNamesBuilder.ToString());
                        var array = path.GetPropertyValue(entity) as IArrayType<IEntity>;
                        // An array reached through several mapped properties is checked only once.
                        if (array !=null && !arrays.Contains(array))
                        {
                            arrays.Add(array);
                            var lastIndex = array.Count - 1;
                            for (; lastIndex >= 0; lastIndex--)
                            {
                                if (array.Get(lastIndex) != null && !array.Get(lastIndex).Empty)
                                {
                                    break;
                                }
                            }

                            for (var index = 0; index < lastIndex; index++)
                            {
                                if (array.Get(index) == null || array.Get(index).Empty)
                                {
                                    return string.Format(Resources.Error_EmptyArrayItem, path.DisplayName);
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Starts collecting deferred references for a new run and forgets those of any earlier
        /// run.
        /// </summary>
        private void InitDeferredData()
        {
            _isDeferredDataSaving = true;
            _deferredData.Clear();
        }

        /// <summary>
        /// Queues one unresolved reference for the entity; an entity can collect several, one per
        /// property.
        /// </summary>
        private void AddDeferredData(IEntity entity, ImportPropertyInfo propertyInfo, string referenceProperty, object value, int row)
        {
            if (!_isDeferredDataSaving)
            {
                return;
            }
            if (!_deferredData.ContainsKey(entity))
            {
                _deferredData.Add(entity, new List<DeferredData>());
            }
            _deferredData[entity].Add(new DeferredData(entity, propertyInfo, referenceProperty, value, row));
        }

        /// <summary>
        /// Resolves each deferred entity's pending references against the entities created in this
        /// run. The first candidate whose unique formula text equals the cell text is used. One
        /// unresolved reference drops the whole entity and logs a failure for that reference's row,
        /// while fully resolved entities are returned and counted as added.
        /// </summary>
        private List<IEntity> TrySetDeferredData(List<IEntity> currentEntities)
        {
            var result = new List<IEntity>();
            // Queuing is off while resolving and is turned back on in finally, even if resolving
            // throws.
            _isDeferredDataSaving = false;
            try
            {
                foreach (var pair in _deferredData)
                {
                    var isDataCorrect = true;
                    foreach (var data in pair.Value)
                    {
                        var propertyValue = currentEntities.FirstOrDefault(
                            it => data.PropertyInfo.GetUniqueFormulaValue(it, data.ReferenceProperty) == data.Value.ToString());
                        if (propertyValue != null)
                        {
                            data.PropertyInfo.SetValue(pair.Key, propertyValue);
                        }
                        else
                        {
                            var message = string.Format(Resources.Error_ReferencePropertyValueSetFailed, data.Value, data.PropertyInfo.DisplayName);
                            _rowsFailed.Add(new KeyValuePair<int, string>(data.Row, string.Format("{0}: {1}", data.Row + 1, message)));
                            isDataCorrect = false;
                            break;
                        }
                    }
                    if (isDataCorrect)
                    {
                        result.Add(pair.Key);
                        _rowsAdded++;
                    }
                }
            }
            finally
            {
                _isDeferredDataSaving = true;
            }
            return result;
        }

        /// <summary>
        /// One pending reference assignment: the entity to fill, the property, the cell value to
        /// match, the optional reference property used for matching, and the source row used in
        /// error messages.
        /// </summary>
        private class DeferredData
        {
            public DeferredData(IEntity entity, ImportPropertyInfo propertyInfo, string referenceProperty, object value, int row)
            {
                Entity = entity;
                PropertyInfo = propertyInfo;
                Value = value;
                Row = row;
                ReferenceProperty = referenceProperty;
            }

            public IEntity Entity { get; private set; }
            public ImportPropertyInfo PropertyInfo { get; private set; }
            public string ReferenceProperty { get; private set; }
            public object Value { get; private set; }
            public int Row { get; private set; }
        }
    }
}

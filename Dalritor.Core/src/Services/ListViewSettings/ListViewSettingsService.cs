/*
 * Loads, saves and deletes stored list-form settings for entity types, and converts them between
 * the runtime grid view model and serializable info objects kept as XML strings. Stored versions
 * are read once from the repository into a lazily built per-type cache. Save and delete write to
 * the repository and then update that cache in place, so reads after the first never return to
 * storage. Lookups combine a type's own forms, predefined forms from the custom list-view
 * provider, and forms inherited from base types. Private converter pairs walk a view down to its
 * columns, bands, summaries and conditional formats, mapping colors to integers, images to base64
 * and enums to ints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NLog;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.Viewers;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;
using Dalritor.Core.Logging;
using Dalritor.Core.Security;
using Dalritor.Core.Services.ListViewSettings.FormatCondition;
using Dalritor.ModelServices;
using Format = Dalritor.Core.DataStruct.ListViews.FormatCondition.Format;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dalritor.Core.DataStruct.ListViews.DxEnums;
using Dalritor.Core.DataStruct.ListViews.FormatCondition;
using System.Windows;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Core.Services.ListViewSettings
{
    using ListViewSettings = Dalritor.Core.DataStruct.ListViews.ListViewSettings;

    /// <summary>
    /// Forms of a type are always returned in the same order: own stored forms, then predefined
    /// ones, then inherited ones. The first-match lookups (the default form and lookup by name)
    /// depend on that order, so reordering the concatenations changes which form callers receive.
    /// </summary>
    public class ListViewSettingsService : IListViewSettingsService
    {
        #region Fields

        /// <summary>
        /// Source of stored setting versions. It is read once to build the cache and written on
        /// every save and delete.
        /// </summary>
        private readonly IListViewSettingsRepository _settingsRepository;
        private readonly IDataStructService _dataStructService;
        /// <summary>
        /// Supplies the current user name that is stamped on each save and each repository delete.
        /// </summary>
        private readonly ISecurityService _securityService;
        /// <summary>
        /// Parses stored detail filters and calculated-column expression strings back into
        /// expression objects.
        /// </summary>
        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// Supplies the custom views that become predefined forms. It is queried each time
        /// GetPredefinedSettings is called, including once per base type during inherited lookups.
        /// </summary>
        private readonly ICustomListViewsProvider _customListViewsProvider;
        /// <summary>
        /// Receives one model log entry for each save and for each public delete.
        /// </summary>
        private readonly IModelLogService _modelLogService;
        private readonly ILogger _logger;

        //Пока мы будем кэшировать результаты глобально, но при появлении больших нагрузок можно расширить кэш.
        private Dictionary<EntityType, List<ListViewSettingsInfo>> _cachedSettings;

        #endregion

        #region .ctor
        /// <summary>
        /// Only stores the dependencies. Nothing is loaded here; the cache is filled on the first
        /// access to CachedSettings.
        /// </summary>
        public ListViewSettingsService(IListViewSettingsRepository listViewSettingsRepository, IDataStructService dataStructService,
            ISecurityService securityService, IExpressionParsing expressionParsing,
            ICustomListViewsProvider customListViewsProvider, IModelLogService modelLogService, ITypedLogger<ListViewSettingsService> logger)
        {
            _settingsRepository = listViewSettingsRepository;

            _dataStructService = dataStructService;
            _securityService = securityService;
            _expressionParsing = expressionParsing;
            _customListViewsProvider = customListViewsProvider;
            _modelLogService = modelLogService;
            // The typed logger wrapper is unwrapped once, so the missing-property warnings in the
            // column converter go straight to the NLog logger it holds.
            _logger = logger.Instance;
        }
        #endregion    

        #region Properties

        /// <summary>
        /// Задает и возвращет актуальные списки форм по типам из локального кэша.
        /// Предусмотрена обычная однопоточная работа.
        /// </summary>
        private Dictionary<EntityType, List<ListViewSettingsInfo>> CachedSettings
        {
            // Builds the cache only on the first read. Later reads return the same dictionary and
            // the same lists, which the save and delete paths edit directly.
            get
            {
                if (_cachedSettings == null)
                {
                    // Repository keys are resolved to entity types through the current model, and
                    // ToDictionary throws if two keys resolve to the same type. Within a type,
                    // OrderBy on the bool puts non-default forms (false) before default ones, then
                    // sorts by caption. For example, a default "B" and a non-default "C" come out
                    // as C, B.
                    _cachedSettings = _settingsRepository.GetLastVersions()
                        .ToDictionary(form => _dataStructService.GetModel().GetEntityType(form.Key), form =>
                            form.Value
                                .OrderBy(lws => lws.IsDefault)
                                .ThenBy(it => it.Caption)
                                .ToList());
                }
                // Because this instance is shared, SaveSettings and DeleteSetting can keep it
                // current without reloading. Anything that edits the repository by another route
                // is not seen until _cachedSettings is reset.
                return _cachedSettings;
            }
        }

        #endregion

        #region Methods

        #region public

        /// <summary>
        /// The result is a lazy sequence. Each enumeration converts the stored infos again,
        /// deserializing their XML, and creates new settings objects, so edits to one enumerated
        /// object are not seen in the next.
        /// </summary>
        public IEnumerable<ListViewSettings> GetSettings(EntityType entityType, bool includePredefined = true)
        {
            // Own stored forms come first, so the first-match lookups prefer them over predefined
            // or inherited forms with the same name or default flag.
            IEnumerable<ListViewSettings> settings = GetSettingsInfo(entityType).Select(Convert);
            if (includePredefined)
                settings = settings.Concat(GetPredefinedSettings(entityType));

            // Inherited forms pass through the child-type filter in
            // GetSettingsInfoFromParentTypes. Predefined forms of base types follow the same
            // includePredefined flag as the type's own.
            settings = settings.Concat(GetSettingsInfoFromParentTypes(entityType, includePredefined));

            return settings;
        }

        /// <summary>
        /// Unlike GetSettings, this always includes predefined forms. It also takes every stored
        /// form of each base type, ignoring UsedForAllChildTypes and ChildTypes.
        /// </summary>
        public IEnumerable<ListViewSettings> GetAllSettings(EntityType entityType)
        {
            return GetSettingsInfo(entityType).Select(Convert)
                .Concat(GetPredefinedSettings(entityType))
                .Concat(GetAllSettingsInfoFromParentTypes(entityType));
        }   

        public ListViewSettings GetDefaultSettings(EntityType entityType, bool createNew = true, bool includePredefined = true)
        {
            // Materialized once, so both searches below run over one conversion pass instead of
            // deserializing every form twice.
            var list = GetSettings(entityType, includePredefined).ToList();

            // The first form flagged as default wins in the combined order, so an own default
            // beats an inherited one. Example: own forms A and B (neither default) plus an
            // inherited default C returns C; with no default anywhere, the first form, A, is
            // returned.
            var first = list.FirstOrDefault(it => it.IsDefault);
            if (first == null)
            {
                first = list.FirstOrDefault();
                if (first == null)
                {
                    // With createNew false, an empty result is reported as null rather than as a
                    // fresh form.
                    if (!createNew)
                        return null;

                    // The new form is not persisted. It has a generated name and a default view,
                    // and it is stored only if the caller passes it to SaveSettings.
                    first = GetNew(entityType);
                }
            }
            return first;
        }

        public ListViewSettings GetSettingsByName(EntityType entityType, string name, out bool found, bool createNew = true, bool includePredefined = true)
        {
            // Names are compared exactly. Because own forms come first, an own form shadows a
            // predefined or inherited form of the same name.
            var settings = GetSettings(entityType, includePredefined).FirstOrDefault(s => s.Name == name);
            found = settings != null;

            // found lets callers tell a real match from the fresh form returned on a miss when
            // createNew is true. That form is non-null but has a generated GUID name.
            if (!found)
            {
                if (!createNew)
                    return null;

                return GetNew(entityType);
            }

            return settings;
        }

        public ListViewSettings GetSettingsByName(EntityType entityType, string name, bool createNew = true, bool includePredefined = true)
        {
            // The discard drops the found flag for callers that only need the settings object.
            return GetSettingsByName(entityType, name, out _, createNew, includePredefined);
        }

        public ListViewSettings GetNew(EntityType entityType)
        {
            // The info comes from the repository with a GUID name and the default caption. Its
            // ListViewString is empty, so Convert leaves View null.
            ListViewSettingsInfo info = GetNewInfo(entityType);

            ListViewSettings settings = Convert(info);

            // Guarantees a non-null view for new forms. The default is a plain ListView, which,
            // unlike a DetailListView, shows the auto-filter row.
            if (settings.View == null)
                settings.View = CreateDefaultListView<ListView>();

            return settings;
        }

        public void SaveSettings(ListViewSettings settings, IEnumerable<string> tags, DateTime now)
        {
            // The user is read before any conversion and goes into ModifiedBy on the new version.
            string lastUpdatorUserName = _securityService.GetCurrentUserName();

            // Convert starts from GetNewInfo, so the new version gets the repository's fresh
            // defaults (type id, IsActive) before the name, caption, flags and serialized view are
            // copied in.
            ListViewSettingsInfo settingsInfo = Convert(settings);
            settingsInfo.ModifiedBy = lastUpdatorUserName;
            settingsInfo.ModifiedAt = now;
            // Tags are stored joined by semicolons. For example, ["draft", "shared"] becomes
            // "draft;shared", and an empty sequence gives an empty string.
            settingsInfo.Tag = string.Join(";", tags);

            // Looked up before the cache changes. It tells a new form from an edited one and gives
            // the cached instance to replace. Only the type's own cached forms are searched, by
            // exact name.
            ListViewSettingsInfo lastSettingsInfo = GetSettingsInfo(settings.EntityType).FirstOrDefault(info => info.Name == settings.Name);

            // Each save adds a new version through the repository instead of altering the previous
            // one. The cache then keeps only this newest info for the name.
            _settingsRepository.Add(settingsInfo);
            // The log text is Russian: "Добавлена" for a new form, "Изменена" for an edit,
            // followed by the caption and the quoted name.
            _modelLogService.AddLogAction(LogAction.EditModel, settings.EntityType, (lastSettingsInfo == null ? "Добавлена " : "Изменена ") + "списочная форма " + settings.Caption + " '" + settings.Name + "'");

            // A type with no stored forms has no cache entry yet, so an empty list is registered
            // for it before adding.
            if (!CachedSettings.TryGetValue(settings.EntityType, out List<ListViewSettingsInfo> settingsInfoes))
            {
                settingsInfoes = new List<ListViewSettingsInfo>();

                CachedSettings.Add(settings.EntityType, settingsInfoes);
            }

            // Replacing at the same index keeps the existing caption order. IndexOf succeeds
            // because lastSettingsInfo came from this same cached list. A new form is appended at
            // the end and is not sorted until the cache is rebuilt.
            if (lastSettingsInfo != null)
            {
                int index = settingsInfoes.IndexOf(lastSettingsInfo);
                settingsInfoes.RemoveAt(index);
                settingsInfoes.Insert(index, settingsInfo);
            }
            else
                settingsInfoes.Add(settingsInfo);
        }

        public void DeleteSetting(ListViewSettings settings, IEnumerable<string> tags, DateTime now)
        {
            // Predefined forms come from the custom view provider, not the repository, so there is
            // no stored version to delete.
            if (settings.IsPredefined)
                throw new InvalidOperationException($"Невозможно удалить запрограммированный список.");

            // The repository delete and the cache removal run before the log entry, so a delete
            // that throws leaves no log entry.
            DeleteSetting(settings.EntityType, settings.Name, tags, now);
            _modelLogService.AddLogAction(LogAction.EditModel, settings.EntityType, "Удалена списочная форма " + settings.Caption + " '" + settings.Name + "'");
        }

        public ListView CopyListView(ListView source, EntityType entityType)
        {
            // Round-trips through the info model to produce a separate copy bound to entityType.
            // Columns whose property paths don't exist on that type are dropped with a logged
            // warning, and calculated expressions are re-parsed.
            ListViewInfo listViewInfo = Convert(source);
            return Convert<ListView>(listViewInfo, new EntityTypeContext(entityType));
        }

        public bool ListViewIsEqual(ListView a, ListView b)
        {
            // The same reference, including two nulls, counts as equal without any conversion.
            if (ReferenceEquals(a, b))
                return true;

            // Exactly one null never equals a view.
            if (a == null || b == null)
                return false;

            var infoA = Convert(a);
            var infoB = Convert(b);

            // Equality is textual: both views are converted and serialized to XML, and the strings
            // are compared. Every persisted field counts, and state that Convert does not copy is
            // ignored. Sorting columns and bands by Id during conversion keeps their collection
            // order from affecting the result.
            return XmlHelper.SerializeToString(infoA) == XmlHelper.SerializeToString(infoB);
        }

        public T CreateDefaultListView<T>()
            where T : ListView, new()
        {
            // The detail check covers DetailListView and any subclass of it, and it only decides
            // whether the auto-filter row is shown.
            Type tdetail = typeof(DetailListView);
            bool isDetailControl = typeof(T) == tdetail || typeof(T).IsSubclassOf(tdetail);

            T result = new T();
            // Later assignments are the defaults that new forms start with. Options left out keep
            // whatever the type's constructor sets.
            result.ViewType = GridViewStyle.Table;
            result.ShowChildTypes = true;  //Представления показывающие и дочерние типы
            result.UseForAllChildTypes = false;
            result.AllowResizing = true;
            result.AllowColumnMoving = true;
            result.AutoWidth = true;
            result.AllowBestFit = true;
            result.BestFitArea = BestFitArea.All;
            result.BestFitMode = BestFitMode.Smart;
            result.ApplyBestFit = true;
            result.ShowColumnHeaders = true;
            result.AllowChangeColumnParent = true;
            result.AllowBandMoving = true;
            result.AllowBandResizing = true;
            result.ShowBandsPanel = true;
            result.AllowMoveColumnToDropArea = true;
            result.GroupSummaryDisplayMode = GroupSummaryDisplayMode.AlignByColumns;
            result.AllowGrouping = true;
            result.AllowFixedGroups = null;
            result.ShowFilterPanelMode = ShowFilterPanelMode.Default;
            result.ShowAutoFilterRow = !isDetailControl;    //показываем строку фильтра для представления списком объектов
            result.AllowColumnFiltering = true;
            result.AllowFilterEditor = true;
            result.ShowSearchPanelMode = ShowSearchPanelMode.Default;
            result.SearchPanelFindMode = FindMode.Always;
            result.AllowSorting = true;
            result.AllowConditionalFormattingMenu = true;
            result.AllowConditionalFormattingManager = true;
            // null is also what Convert<T> produces for any stored MaxRowNumber that is not
            // positive.
            result.MaxRowNumber = null;
            result.ShowRowNumbers = true;

            return result;
        }

        public ListViewSettingsProperty CreateDefaultProperty(EntityType entityType, string propertyPath)
        {
            // The combined info resolves propertyPath against entityType. It supplies the caption
            // used as the column header and the final property checked below.
            var metaProp = new CombinedEntityPropertyInfo(entityType, propertyPath);

            IRuntimePropertyInfo propFinal = metaProp.GetFinalPropertyInfo();
            // Starts from the shared column defaults. Id and PropertyPathName both hold the path,
            // which is what the column converter saves as Name for non-calculated columns.
            ListViewSettingsProperty result = CreateDefaultProperty();
            result.Id = propertyPath;
            result.Header = metaProp.Caption;
            result.PropertyPathName = propertyPath;
            result.PropertyInfo = metaProp;
            // Server-side filtering is off when the final property is an array, embedded or file
            // property, and on for every other property.
            result.AllowServerFiltering = !(MetaPropertyHelper.IsArrayTypeProperty(propFinal) ||
                                            MetaPropertyHelper.IsEmbeddedProperty(propFinal) ||
                                            MetaPropertyHelper.IsFileProperty(propFinal));

            return result;
        }

        public ListViewSettingsProperty CreateDefaultCalculatedProperty(string id, Expression expression, EntityType expressionResultType)
        {
            // For calculated columns, both the header and the stored expression string come from
            // expression.ToString(), and server filtering is always off.
            ListViewSettingsProperty result = CreateDefaultProperty();

            result.Id = id;
            result.Header = expression.ToString();
            result.IsCalculated = true;
            result.CalcExpression = expression;
            result.CalcExpressionString = expression.ToString();
            result.CalcExpressionResultType = expressionResultType;
            // The result type's name is kept beside the type because only the name is persisted.
            // Loading resolves it back through the model.
            result.CalcExpressionResultTypeName = expressionResultType.Name;
            result.AllowServerFiltering = false;

            return result;
        }

        #endregion

        #region private
        #region Converters

        /// <summary>
        /// Copies the fields shared by every conditional format. Each derived CopyValues and
        /// Convert overload calls this first and then adds its own fields. The ref parameter only
        /// accepts a caller's upcast local; the object it points to is what gets modified.
        /// </summary>
        private void CopyValues(FormatConditionBase formatConditionBase, ref FormatConditionBaseInfo formatConditionBaseInfo)
        {
            formatConditionBaseInfo.Expression = formatConditionBase.Expression;
            formatConditionBaseInfo.FieldName = formatConditionBase.FieldName;
            formatConditionBaseInfo.IsEnabled = formatConditionBase.IsEnabled;
            formatConditionBaseInfo.PredefinedFormatName = formatConditionBase.PredefinedFormatName;
            formatConditionBaseInfo.ApplyToRow = formatConditionBase.ApplyToRow;
        }

        /// <summary>
        /// Reverse of the overload above, filling a runtime condition from its stored info with the
        /// same five fields.
        /// </summary>
        private void CopyValues(FormatConditionBaseInfo formatConditionBaseInfo, ref FormatConditionBase formatConditionBase)
        {
            formatConditionBase.Expression = formatConditionBaseInfo.Expression;
            formatConditionBase.FieldName = formatConditionBaseInfo.FieldName;
            formatConditionBase.IsEnabled = formatConditionBaseInfo.IsEnabled;
            formatConditionBase.PredefinedFormatName = formatConditionBaseInfo.PredefinedFormatName;
            formatConditionBase.ApplyToRow = formatConditionBaseInfo.ApplyToRow;
        }

        /// <summary>
        /// Colors become ints through ToInt32 and come back through ColorHelper.ConvertFromInt32.
        /// Only BitmapSource icons are encoded as base64; any other image source is saved as null.
        /// Font style and weight are stored as their ToString names.
        /// </summary>
        private FormatInfo Convert(Format format)
        {
            var bitmapSource = format.Icon as BitmapSource;
            return new FormatInfo
            {
                Background = format.Background?.ToInt32(),
                FontFamily = format.FontFamily?.Source,
                FontSize = format.FontSize,
                FontStyle = format.FontStyle.ToString(),
                FontWeight = format.FontWeight.ToString(),
                Foreground = format.Foreground?.ToInt32(),
                IconBase64 = bitmapSource != null ? ImageHelper.ImageSourceToBase64(bitmapSource) : null,
                TextDecorations = format.TextDecorations?.ToArray()
            };
        }

        private Format Convert(FormatInfo formatInfo)
        {
            // The stored name is matched case-insensitively against the public static properties
            // of FontStyles. A name such as "Italic" from FontStyle.ToString maps back to
            // FontStyles.Italic, and an empty or null name falls back to Normal.
            FontStyle fontStyle;
            if (!formatInfo.FontStyle.IsNullOrEmpty())
                fontStyle = (FontStyle)typeof(FontStyles).GetProperty(formatInfo.FontStyle, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase).GetValue(null);
            else
                fontStyle = FontStyles.Normal;

            FontWeight fontWeight;
            // Same lookup against FontWeights: "Bold" gives FontWeights.Bold, and an empty or null
            // name gives Normal.
            if (!formatInfo.FontWeight.IsNullOrEmpty())
                fontWeight = (FontWeight)typeof(FontWeights).GetProperty(formatInfo.FontWeight, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase).GetValue(null);
            else
                fontWeight = FontWeights.Normal;

            // Nullable colors stay null when nothing was stored. An empty font family or icon
            // string gives null rather than an empty object.
            Format result = new Format
            {
                Background = formatInfo.Background == null ? (Color?)null : ColorHelper.ConvertFromInt32(formatInfo.Background.Value),
                FontFamily = !string.IsNullOrEmpty(formatInfo.FontFamily) ? new FontFamily(formatInfo.FontFamily) : null,
                FontSize = formatInfo.FontSize,
                FontStyle = fontStyle,
                FontWeight = fontWeight,
                Foreground = formatInfo.Foreground == null ? (Color?)null : ColorHelper.ConvertFromInt32(formatInfo.Foreground.Value),
                Icon = !string.IsNullOrEmpty(formatInfo.IconBase64) ? ImageHelper.Base64ToImageSource(formatInfo.IconBase64) : null
            };
            // Decorations are appended to the collection the new Format already owns rather than
            // assigned, and a null stored array leaves it empty.
            if (formatInfo.TextDecorations != null)
                result.TextDecorations.AddRange(formatInfo.TextDecorations);

            return result;
        }

        /// <summary>
        /// Fills the common fields through the base overload, then converts the appearance format
        /// only when one exists. The local typed as the base class is needed because a ref argument
        /// must match the parameter type exactly; it still refers to the same info object.
        /// </summary>
        private void CopyValues(ExpressionConditionBase expressionConditionBase, ref ExpressionConditionBaseInfo expressionConditionBaseInfo)
        {
            FormatConditionBaseInfo formatConditionBaseInfo = expressionConditionBaseInfo;
            CopyValues(expressionConditionBase, ref formatConditionBaseInfo);

            if (expressionConditionBase.Format != null)
                expressionConditionBaseInfo.Format = Convert(expressionConditionBase.Format);
        }

        /// <summary>
        /// Reverse of the overload above. A missing stored format leaves the runtime Format as the
        /// new condition's constructor set it.
        /// </summary>
        private void CopyValues(ExpressionConditionBaseInfo expressionConditionBaseInfo, ref ExpressionConditionBase expressionConditionBase)
        {
            FormatConditionBase formatConditionBase = expressionConditionBase;
            CopyValues(expressionConditionBaseInfo, ref formatConditionBase);

            if (expressionConditionBaseInfo.Format != null)
                expressionConditionBase.Format = Convert(expressionConditionBaseInfo.Format);
        }

        /// <summary>
        /// Value1 and Value2 are stored as ToString text, so a numeric 10 becomes "10". The reverse
        /// conversion assigns those strings as they are.
        /// </summary>
        private FormatConditionInfo Convert(Dalritor.Core.DataStruct.ListViews.FormatCondition.FormatCondition formatCondition)
        {
            var formatConditionInfo = new FormatConditionInfo();

            ExpressionConditionBaseInfo expressionConditionBaseInfo = formatConditionInfo;
            CopyValues(formatCondition, ref expressionConditionBaseInfo);

            formatConditionInfo.Value1 = formatCondition.Value1?.ToString();
            formatConditionInfo.Value2 = formatCondition.Value2?.ToString();
            formatConditionInfo.ValueRule = formatCondition.ValueRule;

            return formatConditionInfo;
        }

        /// <summary>
        /// Builds from a fresh instance, copying the common and expression fields first and then
        /// the values and value rule.
        /// </summary>
        private Dalritor.Core.DataStruct.ListViews.FormatCondition.FormatCondition Convert(FormatConditionInfo formatConditionInfo)
        {
            var formatCondition = new Dalritor.Core.DataStruct.ListViews.FormatCondition.FormatCondition();

            ExpressionConditionBase expressionConditionBase = formatCondition;
            CopyValues(formatConditionInfo, ref expressionConditionBase);

            formatCondition.Value1 = formatConditionInfo.Value1;
            formatCondition.Value2 = formatConditionInfo.Value2;
            formatCondition.ValueRule = formatConditionInfo.ValueRule;

            return formatCondition;
        }

        /// <summary>
        /// A top/bottom rule adds only its rule kind and threshold to the shared expression fields,
        /// in both directions.
        /// </summary>
        private TopBottomRuleFormatConditionInfo Convert(TopBottomRuleFormatCondition topBottomRuleFormatCondition)
        {
            var topBottomRuleFormatConditionInfo = new TopBottomRuleFormatConditionInfo();

            ExpressionConditionBaseInfo expressionConditionBaseInfo = topBottomRuleFormatConditionInfo;
            CopyValues(topBottomRuleFormatCondition, ref expressionConditionBaseInfo);

            topBottomRuleFormatConditionInfo.Rule = topBottomRuleFormatCondition.Rule;
            topBottomRuleFormatConditionInfo.Threshold = topBottomRuleFormatCondition.Threshold;

            return topBottomRuleFormatConditionInfo;
        }

        private TopBottomRuleFormatCondition Convert(TopBottomRuleFormatConditionInfo topBottomRuleFormatConditionInfo)
        {
            var topBottomRuleFormatCondition = new TopBottomRuleFormatCondition();

            ExpressionConditionBase expressionConditionBase = topBottomRuleFormatCondition;
            CopyValues(topBottomRuleFormatConditionInfo, ref expressionConditionBase);

            topBottomRuleFormatCondition.Rule = topBottomRuleFormatConditionInfo.Rule;
            topBottomRuleFormatCondition.Threshold = topBottomRuleFormatConditionInfo.Threshold;

            return topBottomRuleFormatCondition;
        }

        /// <summary>
        /// A unique/duplicate rule adds only its rule to the shared expression fields, in both
        /// directions.
        /// </summary>
        private UniqueDuplicateRuleFormatConditionInfo Convert(UniqueDuplicateRuleFormatCondition uniqueDuplicateRuleFormatCondition)
        {
            var uniqueDuplicateRuleFormatConditionInfo = new UniqueDuplicateRuleFormatConditionInfo();

            ExpressionConditionBaseInfo expressionConditionBaseInfo = uniqueDuplicateRuleFormatConditionInfo;
            CopyValues(uniqueDuplicateRuleFormatCondition, ref expressionConditionBaseInfo);

            uniqueDuplicateRuleFormatConditionInfo.Rule = uniqueDuplicateRuleFormatCondition.Rule;

            return uniqueDuplicateRuleFormatConditionInfo;
        }

        private UniqueDuplicateRuleFormatCondition Convert(UniqueDuplicateRuleFormatConditionInfo uniqueDuplicateRuleFormatConditionInfo)
        {
            var uniqueDuplicateRuleFormatCondition = new UniqueDuplicateRuleFormatCondition();

            ExpressionConditionBase expressionConditionBase = uniqueDuplicateRuleFormatCondition;
            CopyValues(uniqueDuplicateRuleFormatConditionInfo, ref expressionConditionBase);

            uniqueDuplicateRuleFormatCondition.Rule = uniqueDuplicateRuleFormatConditionInfo.Rule;

            return uniqueDuplicateRuleFormatCondition;
        }

        /// <summary>
        /// Indicator conditions (color scales, data bars and icon sets) carry min, max and a
        /// selective expression on top of the base fields.
        /// </summary>
        private void CopyValues(IndicatorFormatConditionBase indicatorFormatConditionBase, ref IndicatorFormatConditionBaseInfo indicatorFormatConditionBaseInfo)
        {
            FormatConditionBaseInfo formatConditionBaseInfo = indicatorFormatConditionBaseInfo;
            CopyValues(indicatorFormatConditionBase, ref formatConditionBaseInfo);

            indicatorFormatConditionBaseInfo.MaxValue = indicatorFormatConditionBase.MaxValue;
            indicatorFormatConditionBaseInfo.MinValue = indicatorFormatConditionBase.MinValue;
            indicatorFormatConditionBaseInfo.SelectiveExpression = indicatorFormatConditionBase.SelectiveExpression;
        }

        /// <summary>
        /// Reverse of the overload above, restoring the base fields first and then the three
        /// indicator fields.
        /// </summary>
        private void CopyValues(IndicatorFormatConditionBaseInfo indicatorFormatConditionBaseInfo, ref IndicatorFormatConditionBase indicatorFormatConditionBase)
        {
            FormatConditionBase formatConditionBase = indicatorFormatConditionBase;
            CopyValues(indicatorFormatConditionBaseInfo, ref formatConditionBase);

            indicatorFormatConditionBase.MaxValue = indicatorFormatConditionBaseInfo.MaxValue;
            indicatorFormatConditionBase.MinValue = indicatorFormatConditionBaseInfo.MinValue;
            indicatorFormatConditionBase.SelectiveExpression = indicatorFormatConditionBaseInfo.SelectiveExpression;
        }

        /// <summary>
        /// ColorMin and ColorMax are always converted. ColorMiddle is optional and stays null in
        /// both directions when absent.
        /// </summary>
        private ColorScaleFormatInfo Convert(ColorScaleFormat colorScaleFormat)
        {
            return new ColorScaleFormatInfo
            {
                ColorMin = colorScaleFormat.ColorMin.ToInt32(),
                ColorMiddle = colorScaleFormat.ColorMiddle?.ToInt32(),
                ColorMax = colorScaleFormat.ColorMax.ToInt32()
            };
        }

        private ColorScaleFormat Convert(ColorScaleFormatInfo colorScaleFormatInfo)
        {
            return new ColorScaleFormat
            {
                ColorMin = ColorHelper.ConvertFromInt32(colorScaleFormatInfo.ColorMin),
                ColorMiddle = colorScaleFormatInfo.ColorMiddle == null ? (Color?)null : ColorHelper.ConvertFromInt32(colorScaleFormatInfo.ColorMiddle.Value),
                ColorMax = ColorHelper.ConvertFromInt32(colorScaleFormatInfo.ColorMax),
            };
        }

        /// <summary>
        /// The color scale format is converted only when present, so a condition without one stores
        /// a null Format.
        /// </summary>
        private ColorScaleFormatConditionInfo Convert(ColorScaleFormatCondition colorScaleFormatCondition)
        {
            var colorScaleFormatConditionInfo = new ColorScaleFormatConditionInfo();

            IndicatorFormatConditionBaseInfo indicatorFormatConditionBaseInfo = colorScaleFormatConditionInfo;
            CopyValues(colorScaleFormatCondition, ref indicatorFormatConditionBaseInfo);

            if (colorScaleFormatCondition.Format != null)
                colorScaleFormatConditionInfo.Format = Convert(colorScaleFormatCondition.Format);

            return colorScaleFormatConditionInfo;
        }

        private ColorScaleFormatCondition Convert(ColorScaleFormatConditionInfo colorScaleFormatConditionInfo)
        {
            var colorScaleFormatCondition = new ColorScaleFormatCondition();

            IndicatorFormatConditionBase indicatorFormatConditionBase = colorScaleFormatCondition;
            CopyValues(colorScaleFormatConditionInfo, ref indicatorFormatConditionBase);

            if (colorScaleFormatConditionInfo.Format != null)
                colorScaleFormatCondition.Format = Convert(colorScaleFormatConditionInfo.Format);

            return colorScaleFormatCondition;
        }

        /// <summary>
        /// The border colors are nullable and map to nullable ints. Fill and FillNegative are
        /// copied unchanged in both directions.
        /// </summary>
        private DataBarFormatInfo Convert(DataBarFormat dataBarFormat)
        {
            return new DataBarFormatInfo
            {
                BorderBrush = dataBarFormat.BorderBrush?.ToInt32(),
                BorderBrushNegative = dataBarFormat.BorderBrushNegative?.ToInt32(),
                Fill = dataBarFormat.Fill,
                FillNegative = dataBarFormat.FillNegative
            };
        }

        private DataBarFormat Convert(DataBarFormatInfo dataBarFormatInfo)
        {
            return new DataBarFormat
            {
                BorderBrush = dataBarFormatInfo.BorderBrush == null ? (Color?)null : ColorHelper.ConvertFromInt32(dataBarFormatInfo.BorderBrush.Value),
                BorderBrushNegative = dataBarFormatInfo.BorderBrushNegative == null ? (Color?)null : ColorHelper.ConvertFromInt32(dataBarFormatInfo.BorderBrushNegative.Value),
                Fill = dataBarFormatInfo.Fill,
                FillNegative = dataBarFormatInfo.FillNegative
            };
        }

        /// <summary>
        /// Same pattern as the color scale: indicator fields first, then the data bar format when
        /// present.
        /// </summary>
        private DataBarFormatConditionInfo Convert(DataBarFormatCondition dataBarFormatCondition)
        {
            var dataBarFormatConditionInfo = new DataBarFormatConditionInfo();

            IndicatorFormatConditionBaseInfo indicatorFormatConditionBaseInfo = dataBarFormatConditionInfo;
            CopyValues(dataBarFormatCondition, ref indicatorFormatConditionBaseInfo);

            if (dataBarFormatCondition.Format != null)
                dataBarFormatConditionInfo.Format = Convert(dataBarFormatCondition.Format);

            return dataBarFormatConditionInfo;
        }

        private DataBarFormatCondition Convert(DataBarFormatConditionInfo dataBarFormatConditionInfo)
        {
            var dataBarFormatCondition = new DataBarFormatCondition();

            IndicatorFormatConditionBase indicatorFormatConditionBase = dataBarFormatCondition;
            CopyValues(dataBarFormatConditionInfo, ref indicatorFormatConditionBase);

            if (dataBarFormatConditionInfo.Format != null)
                dataBarFormatCondition.Format = Convert(dataBarFormatConditionInfo.Format);

            return dataBarFormatCondition;
        }

        /// <summary>
        /// Icon handling matches the format converter: only BitmapSource icons survive, as base64,
        /// and others are saved as null.
        /// </summary>
        private IconSetElementInfo Convert(IconSetElement iconSetElement)
        {
            var bitmapSource = iconSetElement.Icon as BitmapSource;
            return new IconSetElementInfo
            {
                IconBase64 = bitmapSource != null ? ImageHelper.ImageSourceToBase64(bitmapSource) : null,
                Threshold = iconSetElement.Threshold,
                ThresholdComparisonType = iconSetElement.ThresholdComparisonType
            };
        }

        private IconSetElement Convert(IconSetElementInfo iconSetElementInfo)
        {
            return new IconSetElement
            {
                Icon = !string.IsNullOrEmpty(iconSetElementInfo.IconBase64) ? ImageHelper.Base64ToImageSource(iconSetElementInfo.IconBase64) : null,
                Threshold = iconSetElementInfo.Threshold,
                ThresholdComparisonType = iconSetElementInfo.ThresholdComparisonType
            };
        }

        /// <summary>
        /// Elements are converted in order, so each icon stays paired with its threshold. Elements
        /// is enumerated here without a null check.
        /// </summary>
        private IconSetFormatInfo Convert(IconSetFormat iconSetFormat)
        {
            return new IconSetFormatInfo
            {
                ElementThresholdType = iconSetFormat.ElementThresholdType,
                Elements = iconSetFormat.Elements.Select(Convert).ToArray()
            };
        }

        /// <summary>
        /// The reverse appends to the new format's own Elements collection, and a null stored array
        /// leaves it empty.
        /// </summary>
        private IconSetFormat Convert(IconSetFormatInfo iconSetFormatInfo)
        {
            IconSetFormat result = new IconSetFormat
            {
                ElementThresholdType = iconSetFormatInfo.ElementThresholdType
            };
            if (iconSetFormatInfo.Elements != null)
                result.Elements.AddRange(iconSetFormatInfo.Elements.Select(Convert));

            return result;
        }

        /// <summary>
        /// Icon set conditions follow the indicator pattern, converting their format only when
        /// present.
        /// </summary>
        private IconSetFormatConditionInfo Convert(IconSetFormatCondition iconSetFormatCondition)
        {
            var iconSetFormatConditionInfo = new IconSetFormatConditionInfo();

            IndicatorFormatConditionBaseInfo indicatorFormatConditionBaseInfo = iconSetFormatConditionInfo;
            CopyValues(iconSetFormatCondition, ref indicatorFormatConditionBaseInfo);

            if (iconSetFormatCondition.Format != null)
                iconSetFormatConditionInfo.Format = Convert(iconSetFormatCondition.Format);

            return iconSetFormatConditionInfo;
        }

        private IconSetFormatCondition Convert(IconSetFormatConditionInfo iconSetFormatConditionInfo)
        {
            var iconSetFormatCondition = new IconSetFormatCondition();

            IndicatorFormatConditionBase indicatorFormatConditionBase = iconSetFormatCondition;
            CopyValues(iconSetFormatConditionInfo, ref indicatorFormatConditionBase);

            if (iconSetFormatConditionInfo.Format != null)
                iconSetFormatCondition.Format = Convert(iconSetFormatConditionInfo.Format);

            return iconSetFormatCondition;
        }

        /// <summary>
        /// Every persisted grid option is copied, with enums stored as ints and cast back on load.
        /// Columns and bands are sorted by Id, so the output and its XML don't depend on collection
        /// order. Only a DetailListView carries a filter, stored as the expression's text or an
        /// empty string. Format conditions use dynamic dispatch so each runtime condition type
        /// reaches its own Convert overload; a type without an overload throws at run time.
        /// </summary>
        public ListViewInfo Convert(ListView listView)
        {
            ListViewInfo info = new ListViewInfo
            {
                Properties = listView.Properties.OrderBy(p => p.Id).Select(Convert).ToArray(),
                Bands = listView.Bands.OrderBy(b => b.Id).Select(Convert).ToArray(),
                DetailSettings = listView.DetailView != null ? Convert(listView.DetailView) : null,
                Filter = listView is DetailListView ? (listView as DetailListView).Filter?.ToString() ?? string.Empty : string.Empty,
                ViewType = listView.ViewType,
                ShowChildTypes = listView.ShowChildTypes,
                ShowSpecificChildTypes = listView.ShowSpecificChildTypes,
                AllowResizing = listView.AllowResizing,
                AllowColumnMoving = listView.AllowColumnMoving,
                AutoWidth = listView.AutoWidth,
                AllowBestFit = listView.AllowBestFit,
                BestFitArea = (int)listView.BestFitArea,
                BestFitMode = (int)listView.BestFitMode,
                ApplyBestFit = listView.ApplyBestFit,
                ShowColumnHeaders = listView.ShowColumnHeaders,
                AllowChangeColumnParent = listView.AllowChangeColumnParent,
                AllowChangeBandParent = listView.AllowChangeBandParent,
                AllowBandMoving = listView.AllowBandMoving,
                AllowBandResizing = listView.AllowBandResizing,
                ShowBandsPanel = listView.ShowBandsPanel,
                AllowMoveColumnToDropArea = listView.AllowMoveColumnToDropArea,
                ShowNodeImages = listView.ShowNodeImages,
                ShowTotalSummary = listView.ShowTotalSummary,
                ShowFixedTotalSummary = listView.ShowFixedTotalSummary,
                GroupSummaryDisplayMode = (int)listView.GroupSummaryDisplayMode,
                Summaries = listView.Summaries.Select(Convert).ToArray(),
                GroupSummaries = listView.GroupSummaries.Select(Convert).ToArray(),
                ShowGroupFooters = listView.ShowGroupFooters,
                ShowGroupedColumns = listView.ShowGroupedColumns,
                AllowPartialGrouping = listView.AllowPartialGrouping,
                AllowGrouping = listView.AllowGrouping,
                ShowGroupPanel = listView.ShowGroupPanel,
                AllowFixedGroups = listView.AllowFixedGroups,
                ShowFilterPanelMode = (int)listView.ShowFilterPanelMode,
                ShowAutoFilterRow = listView.ShowAutoFilterRow,
                AllowColumnFiltering = listView.AllowColumnFiltering,
                AllowFilterEditor = listView.AllowFilterEditor,
                FilterMode = listView.FilterMode,
                ExpandNodesOnFiltering = listView.ExpandNodesOnFiltering,
                ShowSearchPanelMode = (int)listView.ShowSearchPanelMode,
                SearchPanelFindMode = (int)listView.SearchPanelFindMode,
                AllowSorting = listView.AllowSorting,
                AllowConditionalFormattingMenu = listView.AllowConditionalFormattingMenu,
                AllowConditionalFormattingManager = listView.AllowConditionalFormattingManager,
                AllowCellMerge = listView.AllowCellMerge,
                MaxRowNumber = listView.MaxRowNumber,
                ShowDataNavigator = listView.ShowDataNavigator,
                ShowCheckboxes = listView.ShowCheckboxes,
                ShowRowNumbers = listView.ShowRowNumbers,
                ParentPropertyName = listView.ParentPropertyName,
                FormatConditions = listView.FormatConditions.Select(fcb => Convert((dynamic)fcb)).Cast<FormatConditionBaseInfo>().ToArray()
            };

            return info;
        }

        /// <summary>
        /// Builds a view of type T from stored info in the given type context. It is used for
        /// top-level ListViews and, through ConvertToDetail, for DetailListViews. A nested detail
        /// view is converted first inside the initializer, recursively, with a child context.
        /// </summary>
        private T Convert<T>(ListViewInfo listViewInfo, EntityTypeContext entityTypeContext)
            where T : ListView, new()
        {
            // Columns and the parent property are resolved against the context's current type, not
            // against any parent context.
            EntityType entityType = entityTypeContext.This;
            // A stored MaxRowNumber that is null, zero or negative becomes null: 0 gives null, and
            // 200 stays 200. ParentPropertyInfo is built only when a parent property name is
            // stored.
            T result = new T
            {
                DetailView = listViewInfo.DetailSettings != null ? ConvertToDetail(listViewInfo.DetailSettings, entityTypeContext) : null,
                ViewType = listViewInfo.ViewType,
                ShowChildTypes = listViewInfo.ShowChildTypes,
                ShowSpecificChildTypes = listViewInfo.ShowSpecificChildTypes,
                AllowResizing = listViewInfo.AllowResizing,
                AllowColumnMoving = listViewInfo.AllowColumnMoving,
                AutoWidth = listViewInfo.AutoWidth,
                AllowBestFit = listViewInfo.AllowBestFit,
                BestFitArea = (BestFitArea)listViewInfo.BestFitArea,
                BestFitMode = (BestFitMode)listViewInfo.BestFitMode,
                ApplyBestFit = listViewInfo.ApplyBestFit,
                ShowColumnHeaders = listViewInfo.ShowColumnHeaders,
                AllowChangeColumnParent = listViewInfo.AllowChangeColumnParent,
                AllowChangeBandParent = listViewInfo.AllowChangeBandParent,
                AllowBandMoving = listViewInfo.AllowBandMoving,
                AllowBandResizing = listViewInfo.AllowBandResizing,
                ShowBandsPanel = listViewInfo.ShowBandsPanel,
                AllowMoveColumnToDropArea = listViewInfo.AllowMoveColumnToDropArea,
                ShowNodeImages = listViewInfo.ShowNodeImages,
                ShowTotalSummary = listViewInfo.ShowTotalSummary,
                ShowFixedTotalSummary = listViewInfo.ShowFixedTotalSummary,
                GroupSummaryDisplayMode = (GroupSummaryDisplayMode)listViewInfo.GroupSummaryDisplayMode,
                ShowGroupFooters = listViewInfo.ShowGroupFooters,
                ShowGroupedColumns = listViewInfo.ShowGroupedColumns,
                AllowPartialGrouping = listViewInfo.AllowPartialGrouping,
                AllowGrouping = listViewInfo.AllowGrouping,
                ShowGroupPanel = listViewInfo.ShowGroupPanel,
                AllowFixedGroups = listViewInfo.AllowFixedGroups,
                ShowFilterPanelMode = (ShowFilterPanelMode)listViewInfo.ShowFilterPanelMode,
                ShowAutoFilterRow = listViewInfo.ShowAutoFilterRow,
                AllowColumnFiltering = listViewInfo.AllowColumnFiltering,
                AllowFilterEditor = listViewInfo.AllowFilterEditor,
                FilterMode = listViewInfo.FilterMode,
                ExpandNodesOnFiltering = listViewInfo.ExpandNodesOnFiltering,
                ShowSearchPanelMode = (ShowSearchPanelMode)listViewInfo.ShowSearchPanelMode,
                SearchPanelFindMode = (FindMode)listViewInfo.SearchPanelFindMode,
                AllowSorting = listViewInfo.AllowSorting,
                AllowConditionalFormattingMenu = listViewInfo.AllowConditionalFormattingMenu,
                AllowConditionalFormattingManager = listViewInfo.AllowConditionalFormattingManager,
                AllowCellMerge = listViewInfo.AllowCellMerge,
                MaxRowNumber = listViewInfo.MaxRowNumber > 0 ? listViewInfo.MaxRowNumber : null,
                ShowDataNavigator = listViewInfo.ShowDataNavigator,
                ShowCheckboxes = listViewInfo.ShowCheckboxes,
                ShowRowNumbers = listViewInfo.ShowRowNumbers,
                ParentPropertyName = listViewInfo.ParentPropertyName,
                ParentPropertyInfo = !listViewInfo.ParentPropertyName.IsNullOrEmpty() ? new CombinedEntityPropertyInfo(entityType, listViewInfo.ParentPropertyName) : null
            };

            //Сохранения значений в коллектиях
            if (listViewInfo.Properties != null)
                result.Properties.AddRange(listViewInfo.Properties.Select(p => Convert(p, entityType)).Where(p => p != null).ToArray());

            // Each collection is filled only when its array is present in the stored info, so a
            // missing array leaves that collection empty. Columns that fail to resolve have
            // already been dropped above.
            if (listViewInfo.Bands != null)
                result.Bands.AddRange(listViewInfo.Bands.Select(Convert));

            if (listViewInfo.Summaries != null)
                result.Summaries.AddRange(listViewInfo.Summaries.Select(Convert));

            if (listViewInfo.GroupSummaries != null)
                result.GroupSummaries.AddRange(listViewInfo.GroupSummaries.Select(Convert));

            // Stored conditions dispatch dynamically to the matching info-to-runtime overload, and
            // each result is then cast to FormatConditionBase for the collection.
            if (listViewInfo.FormatConditions != null)
                result.FormatConditions.AddRange(listViewInfo.FormatConditions.Select(fcbi => Convert((dynamic)fcbi)).Cast<FormatConditionBase>());

            return result;
        }

        /// <summary>
        /// The cast selects the general ListView overload instead of recursing into this one. The
        /// detail type's name and caption are then added so ConvertToDetail can resolve the type.
        /// </summary>
        private ListViewInfo Convert(DetailListView detailListView)
        {
            ListViewInfo info = Convert((ListView)detailListView);
            info.EntityTypeName = detailListView.EntityType.Name;
            info.Caption = detailListView.Caption;

            return info;
        }

        private DetailListView ConvertToDetail(ListViewInfo listViewInfo, EntityTypeContext parentEntityTypeContext)
        {
            // The detail type is looked up by name in the current model, and its context is
            // chained to the parent's context.
            EntityType entityType = _dataStructService.GetModel().GetEntityType(listViewInfo.EntityTypeName);
            EntityTypeContext entityTypeContext = new EntityTypeContext(entityType, parentEntityTypeContext);

            // Type-specific fields are set after the shared conversion, which only knows how to
            // fill ListView members.
            DetailListView result = Convert<DetailListView>(listViewInfo, entityTypeContext);

            result.EntityType = entityType;
            result.Caption = listViewInfo.Caption;
            // The stored filter text is parsed back as is, including an empty string when the view
            // had no filter.
            result.Filter = _expressionParsing.Parse(listViewInfo.Filter);

            return result;
        }

        /// <summary>
        /// Non-calculated columns are saved under their property path and calculated ones under
        /// their Id; loading sets Id from this Name in both cases. PropertyTypeName falls back to
        /// the calculated result type name when there is no property info.
        /// </summary>
        private ListViewPropertyInfo Convert(ListViewSettingsProperty property)
        {
            return new ListViewPropertyInfo
            {
                Name = property.IsCalculated ? property.Id : property.PropertyPathName,
                VisibleIndex = property.VisibleIndex,
                GridRow = property.GridRow,
                IsCalculated = property.IsCalculated,
                CalcExpression = property.CalcExpressionString,
                CalcExpressionResultTypeName = property.CalcExpressionResultTypeName,
                PropertyTypeName = property.PropertyInfo?.PropertyType.Name ?? property.CalcExpressionResultTypeName,
                ParentBandId = property.ParentBandId,
                AllowMoving = property.AllowMoving,
                AllowResizing = property.AllowResizing,
                FixedWidth = property.FixedWidth,
                MinWidth = property.MinWidth,
                Width = property.Width,
                Fixed = (int)property.Fixed,
                AllowBestFit = property.AllowBestFit,
                BestFitArea = (int)property.BestFitArea,
                BestFitMode = (int)property.BestFitMode,
                Header = property.Header,
                GroupIndex = property.GroupIndex,
                AllowGrouping = property.AllowGrouping,
                GroupInterval = (int)property.GroupInterval,
                AllowColumnFiltering = property.AllowColumnFiltering,
                AllowAutoFilter = property.AllowAutoFilter,
                ImmediateUpdateAutoFilter = property.ImmediateUpdateAutoFilter,
                AutoFilterCondition = (int)property.AutoFilterCondition,
                FilterPopupMode = (int)property.FilterPopupMode,
                ImmediateUpdateColumnFilter = property.ImmediateUpdateColumnFilter,
                AllowSorting = property.AllowSorting,
                SortOrder = property.SortOrder,
                SortIndex = property.SortIndex,
                AllowCellMerge = property.AllowCellMerge,
                AllowServerFiltering = property.AllowServerFiltering
            };
        }

        /// <summary>
        /// Returns null when a non-calculated column's property no longer exists on ownerType.
        /// Convert&lt;T&gt; filters those nulls out, so a stale column disappears instead of
        /// failing the whole load.
        /// </summary>
        private ListViewSettingsProperty Convert(ListViewPropertyInfo property, EntityType ownerType)
        {
            var result = new ListViewSettingsProperty
            {
                Id = property.Name,
                VisibleIndex = property.VisibleIndex,
                GridRow = property.GridRow,
                IsCalculated = property.IsCalculated,
                ParentBandId = property.ParentBandId,
                AllowMoving = property.AllowMoving,
                AllowResizing = property.AllowResizing,
                FixedWidth = property.FixedWidth,
                MinWidth = property.MinWidth,
                Width = property.Width,
                Fixed = (FixStyle)property.Fixed,
                AllowBestFit = property.AllowBestFit,
                BestFitArea = (BestFitArea)property.BestFitArea,
                BestFitMode = (BestFitMode)property.BestFitMode,
                Header = property.Header,
                GroupIndex = property.GroupIndex,
                AllowGrouping = property.AllowGrouping,
                GroupInterval = (ColumnGroupInterval)property.GroupInterval,
                AllowColumnFiltering = property.AllowColumnFiltering,
                AllowAutoFilter = property.AllowAutoFilter,
                ImmediateUpdateAutoFilter = property.ImmediateUpdateAutoFilter,
                AutoFilterCondition = (AutoFilterCondition)property.AutoFilterCondition,
                FilterPopupMode = (FilterPopupMode)property.FilterPopupMode,
                ImmediateUpdateColumnFilter = property.ImmediateUpdateColumnFilter,
                AllowSorting = property.AllowSorting,
                SortOrder = property.SortOrder,
                SortIndex = property.SortIndex,
                AllowCellMerge = property.AllowCellMerge,
                AllowServerFiltering = property.AllowServerFiltering
            };

            // Calculated columns get their result type by name from the model and their expression
            // re-parsed from the stored text. No property lookup is done for them.
            if (property.IsCalculated)
            {
                result.CalcExpressionResultTypeName = property.CalcExpressionResultTypeName;
                result.CalcExpressionResultType = _dataStructService.GetModel().GetEntityType(property.CalcExpressionResultTypeName);
                result.CalcExpressionString = property.CalcExpression;
                result.CalcExpression = _expressionParsing.Parse(property.CalcExpression);
            }
            else
            {
                // Existence is checked on the owner type before the combined info is built, so a
                // missing path is only logged and skipped.
                var metaProperty = EntityTypeExtension.GetProperty(ownerType, property.Name);
                if (metaProperty == null)
                {
                    _logger.Warn(string.Format(@"Предупреждение: при загрузке списка просмотра для типа ""{0}"" не найдено свойство ""{1}"".",
                                               ownerType.DisplayName, property.Name));
                    return null;
                }

                // A resolved column keeps its stored name as both Id and PropertyPathName,
                // matching what CreateDefaultProperty produces.
                result.PropertyPathName = property.Name;
                result.PropertyInfo = new CombinedEntityPropertyInfo(ownerType, property.Name);
            }

            return result;
        }

        /// <summary>
        /// Bands are copied field by field, and the reverse method below restores the same nine
        /// fields.
        /// </summary>
        private ListViewBandInfo Convert(ListViewSettingsBand band)
        {
            return new ListViewBandInfo
            {
                Id = band.Id,
                ParentBandId = band.ParentBandId,
                VisibleIndex = band.VisibleIndex,
                GridRow = band.GridRow,
                AllowMoving = band.AllowMoving,
                AllowResizing = band.AllowResizing,
                MinWidth = band.MinWidth,
                Width = band.Width,
                Header = band.Header
            };
        }

        private ListViewSettingsBand Convert(ListViewBandInfo bandInfo)
        {
            return new ListViewSettingsBand
            {
                Id = bandInfo.Id,
                ParentBandId = bandInfo.ParentBandId,
                VisibleIndex = bandInfo.VisibleIndex,
                GridRow = bandInfo.GridRow,
                AllowMoving = bandInfo.AllowMoving,
                AllowResizing = bandInfo.AllowResizing,
                MinWidth = bandInfo.MinWidth,
                Width = bandInfo.Width,
                Header = bandInfo.Header
            };
        }

        /// <summary>
        /// Summaries are copied field by field in both directions, with no lookup of the field they
        /// refer to.
        /// </summary>
        private ListViewSummaryInfo Convert(ListViewSummary summary)
        {
            return new ListViewSummaryInfo
            {
                FieldName = summary.FieldName,
                SummaryType = summary.SummaryType,
                DisplayFormat = summary.DisplayFormat,
                Visible = summary.Visible,
                ShowInColumn = summary.ShowInColumn,
                ShowInGroupColumnFooter = summary.ShowInGroupColumnFooter
            };
        }

        private ListViewSummary Convert(ListViewSummaryInfo summaryInfo)
        {
            return new ListViewSummary
            {
                FieldName = summaryInfo.FieldName,
                SummaryType = summaryInfo.SummaryType,
                DisplayFormat = summaryInfo.DisplayFormat,
                Visible = summaryInfo.Visible,
                ShowInColumn = summaryInfo.ShowInColumn,
                ShowInGroupColumnFooter = summaryInfo.ShowInGroupColumnFooter
            };
        }
        #endregion
        #region UnClassified
        /// <summary>
        /// EntityType is resolved by id through the model. The view is deserialized only when text
        /// exists and the type resolved; otherwise, or when deserialization does not yield a
        /// ListViewInfo, View stays null, which GetNew then replaces with a default.
        /// </summary>
        private ListViewSettings Convert(ListViewSettingsInfo settingsInfo)
        {
            ListViewSettings settings = new ListViewSettings
            {
                EntityType = _dataStructService.GetModel().GetEntityType(settingsInfo.EntityTypeId),
                Name = settingsInfo.Name,
                Caption = settingsInfo.Caption,
                UsedForAllChildTypes = settingsInfo.UsedForAllChildTypes,
                ChildTypes = settingsInfo.ChildTypes,
                IsDefault = settingsInfo.IsDefault
            };

            if (!string.IsNullOrEmpty(settingsInfo.ListViewString) && settings.EntityType != null)
            {
                ListViewInfo listViewInfo = XmlHelper.DeserializeFromString(settingsInfo.ListViewString, typeof(ListViewInfo)) as ListViewInfo;

                if (listViewInfo != null)
                    settings.View = Convert<ListView>(listViewInfo, new EntityTypeContext(settings.EntityType));
            }

            return settings;
        }
        /// <summary>
        /// Starts from GetNewInfo to get the repository defaults (type id, IsActive true) and then
        /// overwrites name, caption, child-type rules and the default flag. A null View, as on
        /// predefined forms, leaves ListViewString empty.
        /// </summary>
        private ListViewSettingsInfo Convert(ListViewSettings settings)
        {
            ListViewSettingsInfo settingsInfo = GetNewInfo(settings.EntityType);
            settingsInfo.Name = settings.Name;
            settingsInfo.Caption = settings.Caption;
            settingsInfo.UsedForAllChildTypes = settings.UsedForAllChildTypes;
            settingsInfo.ChildTypes = settings.ChildTypes;
            settingsInfo.IsDefault = settings.IsDefault;

            if (settings.View != null)
            {
                ListViewInfo listInfo = Convert(settings.View);

                settingsInfo.ListViewString = XmlHelper.SerializeToString(listInfo);
            }

            return settingsInfo;
        }

        #endregion

        #region UnCatched

        /// <summary>
        /// Shared column defaults used by both public property factories: width 120 with a minimum
        /// of 5, auto-filter by Contains, and no sort or grouping order set.
        /// </summary>
        private ListViewSettingsProperty CreateDefaultProperty()
        {
            return new ListViewSettingsProperty
            {
                VisibleIndex = 0,
                Fixed = FixStyle.None,
                MinWidth = 5d,
                Width = 120d,
                BestFitArea = BestFitArea.All,
                BestFitMode = BestFitMode.Default,
                GroupInterval = ColumnGroupInterval.Default,
                GroupIndex = -1,
                AllowAutoFilter = true,
                ImmediateUpdateAutoFilter = true,
                AutoFilterCondition = AutoFilterCondition.Contains,
                FilterPopupMode = FilterPopupMode.Default,
                ImmediateUpdateColumnFilter = true,
                SortOrder = SortOrder.None,
                SortIndex = -1
            };
        }

        /// <summary>
        /// Each custom view for the type becomes a settings object wrapping a RepositoryViewer for
        /// its name. These objects have no grid view and have UsedForAllChildTypes set. They are
        /// built lazily, so new objects are created on each enumeration.
        /// </summary>
        private IEnumerable<ListViewSettings> GetPredefinedSettings(EntityType entityType)
        {
            return _customListViewsProvider.GetCustomListViewForType(entityType)
                .Select(list => new RepositoryViewer(list.Name))
                .Select(viewer => new ListViewSettings
                {
                    EntityType = entityType,
                    Caption = viewer.DisplayName,
                    Name = viewer.Name,
                    View = null,
                    PredefinedViewer = viewer,
                    UsedForAllChildTypes = true
                });
        }

        /// <summary>
        /// Returns the cached list itself, not a copy. SaveSettings relies on this to find an entry
        /// and replace it by index. A type without stored forms gives an empty sequence.
        /// </summary>
        private IEnumerable<ListViewSettingsInfo> GetSettingsInfo(EntityType entityType)
        {
            return CachedSettings.TryGetValue(entityType, out List<ListViewSettingsInfo> result) ? result : Enumerable.Empty<ListViewSettingsInfo>();
        }

        /// <summary>
        /// For each base type from GetBaseTypes(true), takes stored forms that are either for all
        /// child types or name this type in ChildTypes, a semicolon-separated list with empty
        /// entries ignored. Example: ChildTypes "Order;;Invoice" includes the form for a type named
        /// Invoice but not for Invoice2, because whole names are compared.
        /// </summary>
        private IEnumerable<ListViewSettings> GetSettingsInfoFromParentTypes(EntityType entityType, bool includePredefined)
        {
            return entityType.GetBaseTypes(true).SelectMany(it =>
            {
                // Starts from an empty list, so a base type with no stored forms can still
                // contribute its predefined forms.
                IEnumerable<ListViewSettings> result = new List<ListViewSettings>();
                if (CachedSettings.TryGetValue(it, out List<ListViewSettingsInfo> res))
                    result = result.Concat(res.Where(s => s.UsedForAllChildTypes || (s.ChildTypes != null && s.ChildTypes.Split(";", StringSplitOptions.RemoveEmptyEntries).Contains(entityType.Name))).Select(Convert));

                if (includePredefined)
                    result = result.Concat(GetPredefinedSettings(it));

                return result;
            });
        }

        /// <summary>
        /// Applies no child-type filter. For each base type, predefined forms come before stored
        /// ones, and Union drops duplicates using the default equality of ListViewSettings.
        /// </summary>
        private IEnumerable<ListViewSettings> GetAllSettingsInfoFromParentTypes(EntityType entityType)
        {
            return entityType.GetBaseTypes(true).SelectMany(it =>
            {
                var result = GetPredefinedSettings(it);
                if (CachedSettings.TryGetValue(it, out List<ListViewSettingsInfo> res))
                    return result.Union(res.Select(Convert));

                return result;
            });
        }

        /// <summary>
        /// The name is a fresh GUID string, so each new form is unique until renamed. New forms are
        /// not default, are active, apply to all child types and have an empty view.
        /// </summary>
        private ListViewSettingsInfo GetNewInfo(EntityType entityType)
        {
            var settingsInfo = _settingsRepository.GetNew();
            settingsInfo.EntityTypeId = entityType.Id;
            settingsInfo.Name = Guid.NewGuid().ToString();
            settingsInfo.Caption = Resources.ListViewSettings_DefaultCaption;
            settingsInfo.ListViewString = string.Empty;
            settingsInfo.IsDefault = false;
            settingsInfo.IsActive = true;
            settingsInfo.UsedForAllChildTypes = true;

            return settingsInfo;
        }

        /// <summary>
        /// The repository deletion records user, tags and time. Cached entries with that name are
        /// then removed, and a type that has no cache entry is left alone.
        /// </summary>
        private void DeleteSetting(EntityType entityType, string name, IEnumerable<string> tags, DateTime now)
        {
            _settingsRepository.DeleteLastVersion(entityType.Id, name, _securityService.GetCurrentUserName(), tags, now);

            if (CachedSettings.TryGetValue(entityType, out List<ListViewSettingsInfo> settingsInfoes))
                settingsInfoes.RemoveWhere(form => form.Name == name);
        }

        #endregion

        #endregion
        #endregion
    }
}

/*
 * A view model for one entity property, shown as a property-grid row inside the metaproperty
 * editor, that reads and writes the property's metadata through static metaproperty helper
 * classes. Each bindable property's getter reads from the wrapped IRuntimePropertyInfo and its
 * setter writes back and then raises PropertyChanged for itself and for any visibility flags that
 * depend on it. The Browsable(false) boolean members decide which editors the grid shows, judged
 * from the property's system type and type name. The parent MetapropertyEditorViewModel supplies
 * the entity type, the type lists, the icon table and whether the property is new. Pattern,
 * UsePattern and Mandatory are linked: turning on a formula also changes Editable and Mandatory.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Dalritor.ModelServices;
using Dalritor.Common.Resource.Properties;
using System.Drawing;
using DevExpress.Mvvm;

using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Attributes;
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.DataStruct.Meta;
using CoreFilter = Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.Converters;
using static Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.MetapropertyEditorViewModel;


namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    /// <summary>
    /// Each instance wraps one property info, and most members carry Browsable(false) so the grid
    /// skips them; only the attributed members appear as rows under the given category strings.
    /// </summary>
    public class EntityPropertyInfoViewModel : EntityMemberInfoViewModel
    {
        /// <summary>
        /// The single metadata source that every getter reads and every setter writes; it is set
        /// once in the constructor and never replaced.
        /// </summary>
        readonly IRuntimePropertyInfo _entityPropertyInfo;
        /// <summary>
        /// Used for the new-property check, the allowed type lists, the expression context and the
        /// category refresh, so it must not be null when the constructor runs.
        /// </summary>
        private readonly MetapropertyEditorViewModel _parentViewModel;

        [Browsable(false)]
        public IRuntimePropertyInfo PropertyInfo => _entityPropertyInfo;

        /// <summary>
        /// The converters are built here, so they reflect the property type as it is at
        /// construction; a later PropertyType change does not rebuild them.
        /// </summary>
        public EntityPropertyInfoViewModel(IRuntimePropertyInfo entityPropertyInfo, MetapropertyEditorViewModel parentViewModel, IExpressionConverter expressionConverter)
            : base(entityPropertyInfo)
        {
            _entityPropertyInfo = entityPropertyInfo;
            _parentViewModel = parentViewModel;
            FilterSystemToDisplayConverter = new FilterSystemToDisplayConverter(entityPropertyInfo, expressionConverter);
            // The expression converter resolves pattern text against the parent's entity type and
            // against the object type that the parent's ExpressionHelper reports for this
            // property.
            PatternSystemToDisplayConverter = new ExpressionSystemToDisplayConverter(new EntityTypeContext(parentViewModel.EntityType), parentViewModel.ExpressionHelper.GetObjectType(entityPropertyInfo), expressionConverter);
            ChildTypesConverter = new ChildTypesConverter(entityPropertyInfo.GetModel());
            ItemListConverter = new ItemListConverter(entityPropertyInfo);
            
        }

        #region Items

        /// <summary>
        /// Shows the id of the wrapped property info.
        /// </summary>
        [Category("Системная информация"), DisplayName("Системный номер"), PropertyGridEditor(TemplateKey = "EntityPropertyId")]
        public int EntityPropertyId
        {
            get { return _entityPropertyInfo.Id; }
            // Any value assigned through the grid is discarded; the id comes only from the
            // property info.
            set { }
        }

        [Browsable(false)]
        public FilterSystemToDisplayConverter FilterSystemToDisplayConverter { get; }

        [Browsable(false)]
        public ExpressionSystemToDisplayConverter PatternSystemToDisplayConverter { get; }

        [Browsable(false)]
        public ChildTypesConverter ChildTypesConverter { get; }

        [Browsable(false)]
        public string PropertyType
        {
            // Exposes the type by name so the grid can bind it to a lookup of type names.
            get { return _entityPropertyInfo.PropertyType.Name; }
            set
            {
                // The name is resolved back to an entity type through the model of the current
                // property type, so the new type must exist in that same model.
                _entityPropertyInfo.PropertyType = _entityPropertyInfo.PropertyType.Model.GetEntityType(value);
                // An empty property name is the WPF convention for all properties changed, so
                // every visibility flag and value bound to this object is re-read after the type
                // changes.
                OnPropertyChanged(string.Empty);
            }
        }

        [Browsable(false)]
        public string DefinitionTypeName => _entityPropertyInfo.DeclaringType.DisplayName;

        [Browsable(false)]
        public EntityType DeclaringType => _entityPropertyInfo.DeclaringType;

        [Browsable(false)]
        public bool IsNew => _parentViewModel.IsPropertyNew(PropertyInfo);

        /// <summary>
        /// Builds the choices for the property type lookup; the first two branches return a new
        /// list on each get, while the last hands out the parent's own list.
        /// </summary>
        [Browsable(false)]
        public ObservableList<EntityTypeLookupViewModel> AllowedPropertyTypes
        {
            get
            {
                // An existing property gets a list holding only its current type, so the lookup
                // cannot switch it to another type.
                if (!IsNew)
                {
                    return new ObservableList<EntityTypeLookupViewModel> { new EntityTypeLookupViewModel(PropertyInfo.PropertyType, _parentViewModel.EntityIconTable) };
                }

                // Inside an additional entity type the lookup drops the entry whose SystemName is
                // "ArrayType"; all other types stay.
                if (_parentViewModel.EntityType.IsAdditionalEntityType())
                {
                    // Массивы внутри массивов и массивы внутри дополнительных пользовательских объектов не поддерживаются, поэтому тип массива убираем.
                    return new ObservableList<EntityTypeLookupViewModel>(_parentViewModel.EntityTypes.Where(it => it.SystemName != "ArrayType"));
                }

                return _parentViewModel.EntityTypes;
            }
        }

        /// <summary>
        /// True for a property inherited from another type (declaring type differs from reflected
        /// type) that is not new; a new property is always editable here, even if inherited.
        /// </summary>
        [Browsable(false)]
        public bool IsReadOnlyPropertyType => (PropertyInfo.DeclaringType != PropertyInfo.ReflectedType) && !IsNew;

        [Browsable(false)]
        public bool ItemListMetaPropertyVisible
        {
            get
            { 
                // Shows the item list editor for short, int, long, double, decimal and DateTime,
                // and for strings unless the type is named "EditorFormType".
                var type = _entityPropertyInfo.PropertyType.SystemType;
                return type == typeof(short) || type == typeof(int) || type == typeof(long) || type == typeof(double) || type == typeof(decimal) || type == typeof(DateTime) || (type == typeof(string) && _entityPropertyInfo.PropertyType.Name != "EditorFormType");
            }
        }

        /// <summary>
        /// Narrows the item list rule further: for example an int color type passes
        /// ItemListMetaPropertyVisible but is hidden here, as are "DataType" and calculated
        /// properties.
        /// </summary>
        [Browsable(false)]
        public bool EditableVisible => ItemListMetaPropertyVisible 
            && _entityPropertyInfo.PropertyType.Name != "DataType" 
            && !_entityPropertyInfo.PropertyType.IsColorType()
            && !MetaPropertyHelper.IsCalculatedProperty(_entityPropertyInfo);

        [Browsable(false)]
        public string ItemList
        {
            get { return ItemListMetaProperty.GetItemListString(this._entityPropertyInfo); }
            // Also raises DisplayItemList, because the display text is derived from the same
            // stored item list.
            set { ItemListMetaProperty.SetItemList(this._entityPropertyInfo, value); OnPropertyChanged(nameof(ItemList)); OnPropertyChanged(nameof(DisplayItemList)); }
        }

        [LocalizedDisplayName("ItemListDisplayName"), LocalizedDescription("ItemListDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "ItemList")]
        public string DisplayItemList
        {
            // Converts the stored list string with null target type, parameter and culture; the as
            // cast gives null if the converter returns anything other than a string.
            get { return ItemListConverter.Convert(ItemListMetaProperty.GetItemListString(this._entityPropertyInfo), null, null, null) as string; }
            // Assignments are discarded; edits go through ItemList, and this row only shows the
            // converted text.
            set { }
        }

        [Browsable(false)]
        public ItemListConverter ItemListConverter { get; }

        [LocalizedDisplayName("EditableDisplayName"), LocalizedDescription("EditableDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "Editable")]
        public bool Editable
        {
            get { return ItemListMetaProperty.GetEditable(this._entityPropertyInfo); }
            set { ItemListMetaProperty.SetEditable(this._entityPropertyInfo, value); OnPropertyChanged(nameof(Editable)); }
        }

        /// <summary>
        /// The precision and scale editors are shown only for decimal properties.
        /// </summary>
        [Browsable(false)]
        public bool PrecisionMetaPropertyVisibility => _entityPropertyInfo.PropertyType.SystemType == typeof(decimal);

        [LocalizedDisplayName("Precision"), LocalizedDescription("PrecisionDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "Precision")]
        public int Precision
        {
            // Precision and Scale are stored separately through PrecisionMetaProperty, and each
            // setter raises only its own name.
            get { return PrecisionMetaProperty.GetPrecision(this._entityPropertyInfo); }
            set { PrecisionMetaProperty.SetPrecision(this._entityPropertyInfo, value); OnPropertyChanged(nameof(Precision)); }
        }

        [LocalizedDisplayName("Scale"), LocalizedDescription("ScaleDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "Scale")]
        public int Scale
        {
            get { return PrecisionMetaProperty.GetScale(this._entityPropertyInfo); }
            set { PrecisionMetaProperty.SetScale(this._entityPropertyInfo, value); OnPropertyChanged(nameof(Scale)); }
        }

        [Browsable(false)]
        public bool MinMaxMetaPropertyVisible
        {
            get
            {
                // Decimal always qualifies; int only when it is not a color type; double only when
                // the type name is neither "TimeSpan" nor "Time", so a double named "Time" gets no
                // range editors.
                var type = _entityPropertyInfo.PropertyType.SystemType;

                return (type == typeof(decimal) || (type == typeof(int) && !_entityPropertyInfo.PropertyType.IsColorType()) ||
                        (type == typeof(double) && _entityPropertyInfo.PropertyType.Name != "TimeSpan" &&
                    _entityPropertyInfo.PropertyType.Name != "Time"));
            }
        }

        /// <summary>
        /// True for every system type except int, e.g. decimal or double, so it separates integer
        /// range input from fractional input.
        /// </summary>
        [Browsable(false)]
        public bool IsSystemTypeFloatValue => _entityPropertyInfo.PropertyType.SystemType != typeof(int);

        [LocalizedDisplayName("MinValue"), LocalizedDescription("MinValueDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "MinValue")]
        public object MinValue
        {
            // Typed as object so the same row can hold int, double or decimal bounds; the stored
            // value type is left to MinMaxMetaProperty.
            get { return MinMaxMetaProperty.GetMinValue(_entityPropertyInfo); }
            set { MinMaxMetaProperty.SetMinValue(_entityPropertyInfo, value); OnPropertyChanged(nameof(MinValue)); }
        }

        [LocalizedDisplayName("MaxValue"), LocalizedDescription("MaxValueDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "MaxValue")]
        public object MaxValue
        {
            get { return MinMaxMetaProperty.GetMaxValue(_entityPropertyInfo); }
            set { MinMaxMetaProperty.SetMaxValue(_entityPropertyInfo, value); OnPropertyChanged(nameof(MaxValue)); }
        }

        [Browsable(false)]
        public bool DateFormatMetaPropertyVisibility => (_entityPropertyInfo.PropertyType.SystemType == typeof(DateTime));

        [LocalizedDisplayName("ShowDateTime"), LocalizedDescription("ShowDateTimeDescription", true)]
        [Category("Данные")]
        [PropertyGridEditor(TemplateKey = "ShowDateTime")]
        public bool ShowDateTime
        {
            get { return DateFormatMetaProperty.GetShowDateTime(_entityPropertyInfo); }
            // Also raises DisplayItemList so the item list text is re-read after the date display
            // flag changes.
            set { DateFormatMetaProperty.SetShowDateTime(_entityPropertyInfo, value); OnPropertyChanged(nameof(ShowDateTime)); OnPropertyChanged(nameof(DisplayItemList)); }
        }

        /// <summary>
        /// Shown for strings except types named "DataType" and "EditorFormType";
        /// RegexMetaPropertyVisibility below uses the same condition.
        /// </summary>
        [Browsable(false)]
        public Boolean MaxLengthMetaPropertyVisibility => (_entityPropertyInfo.PropertyType.SystemType == typeof(string) 
            && _entityPropertyInfo.PropertyType.Name != "DataType" && _entityPropertyInfo.PropertyType.Name != "EditorFormType");

        [LocalizedDisplayName("MaxLengthValue"), LocalizedDescription("MaxLengthValueDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "MaxLength")]
        public int MaxLength
        {
            get { return MaxLengthMetaProperty.GetMaxLength(_entityPropertyInfo); }
            set { MaxLengthMetaProperty.SetMaxLength(_entityPropertyInfo, value); OnPropertyChanged(nameof(MaxLength)); }
        }

        /// <summary>
        /// Matches MaxLengthMetaPropertyVisibility, so length and regex editors appear and
        /// disappear together.
        /// </summary>
        [Browsable(false)]
        public bool RegexMetaPropertyVisibility => (_entityPropertyInfo.PropertyType.SystemType == typeof(string) && _entityPropertyInfo.PropertyType.Name != "DataType" && _entityPropertyInfo.PropertyType.Name != "EditorFormType");

        [LocalizedDisplayName("RegExpression"), LocalizedDescription("RegExpressionDescription", true)]
        [Category("Шаблон ввода")]
        [PropertyGridEditor(TemplateKey = "RegExpression")]
        public string RegExpression
        {
            get { return RegexMetaProperty.GetRegExpression(_entityPropertyInfo); }
            set { RegexMetaProperty.SetRegExpression(_entityPropertyInfo, value); OnPropertyChanged(nameof(RegExpression)); }
        }

        [LocalizedDisplayName("RegExpressionMessage"), LocalizedDescription("RegExpressionMessageDescription", true)]
        [Category("Шаблон ввода")]
        [PropertyGridEditor(TemplateKey = "Message")]
        public string Message
        {
            // Message and RegExpression are separate rows backed by RegexMetaProperty, and each
            // setter notifies only its own name.
            get { return RegexMetaProperty.GetRegMesssage(_entityPropertyInfo); }
            set { RegexMetaProperty.SetRegMessage(_entityPropertyInfo, value); OnPropertyChanged(nameof(Message)); }
        }

        /// <summary>
        /// Shown only when the property type name is exactly "ListItemType"; MaxItemLength and
        /// ListItemSeparator belong to this group.
        /// </summary>
        [Browsable(false)]
        public bool ListItemTypeMetaPropertyVisibility => _entityPropertyInfo.PropertyType.Name == "ListItemType";

        [LocalizedDisplayName("MaxItemLengthValue"), LocalizedDescription("MaxItemLengthValueDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "MaxItemLength")]
        public int MaxItemLength
        {
            get { return ListItemTypeMetaProperty.GetMaxItemLength(_entityPropertyInfo); }
            set { ListItemTypeMetaProperty.SetMaxItemLength(_entityPropertyInfo, value); OnPropertyChanged(nameof(MaxItemLength)); }
        }

        [LocalizedDisplayName("ListItemSeparator"), LocalizedDescription("ListItemSeparatorDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "ListItemSeparator")]
        public string ListItemSeparator
        {
            get { return ListItemTypeMetaProperty.GetListItemSeparator(_entityPropertyInfo); }
            set { ListItemTypeMetaProperty.SetListItemSeparator(_entityPropertyInfo, value); OnPropertyChanged(nameof(ListItemSeparator)); }
        }

        /// <summary>
        /// Overrides the base display name so the grid edits the UI metadata of the property rather
        /// than any value held in the base class.
        /// </summary>
        [LocalizedDisplayName("DisplayName"), LocalizedDescription("DisplayNameDescription", true), Category("Интерфейс")]
        [PropertyGridEditor(TemplateKey = "DisplayName")]
        public override string DisplayName
        {
            get { return UIMetaProperty.GetDisplayName(_entityPropertyInfo); }
            set { UIMetaProperty.SetDisplayName(_entityPropertyInfo, value); OnPropertyChanged("DisplayName"); }
        }

        [LocalizedDisplayName("Description"), LocalizedDescription("DescriptionDescription", true), Category("Интерфейс")]
        [PropertyGridEditor(TemplateKey = "Description")]
        public String Description
        {
            get { return UIMetaProperty.GetDescription(_entityPropertyInfo); }
            set { UIMetaProperty.SetDescription(_entityPropertyInfo, value); OnPropertyChanged(nameof(Description)); }
        }

        [LocalizedDisplayName("Category"), LocalizedDescription("CategoryDescription", true), Category("Интерфейс")]
        [PropertyGridEditor(TemplateKey = "Category")]
        public String Category
        {
            get { return UIMetaProperty.GetCategory(this._entityPropertyInfo); }
            // After storing the category it tells the parent view model, so anything there that
            // depends on categories can refresh.
            set { UIMetaProperty.SetCategory(this._entityPropertyInfo, value); OnPropertyChanged(nameof(Category)); _parentViewModel.CategoriesPropertyChanged(); }
        }


        [LocalizedDisplayName("Browsable"), LocalizedDescription("BrowsableDescription", true), Category("Интерфейс")]
        [PropertyGridEditor(TemplateKey = "BrowsableString")]
        public String Browsable
        {
            get { return UIMetaProperty.GetBrowsableString(_entityPropertyInfo); }
            set { UIMetaProperty.SetBrowsableString(_entityPropertyInfo, value); OnPropertyChanged(nameof(Browsable)); }
        }

        #region UsePattern, UsePatternVisibility, ReadOnlyVisibility, SaveCalculatedValue, SaveCalculatedValueVisibility, Pattern

        /// <summary>
        /// Hides all pattern editors for properties that PatternMetaProperty treats as internal
        /// auto-calculated ones.
        /// </summary>
        [Browsable(false)]
        public bool PatternMetaPropertyVisibility => !PatternMetaProperty.IsInternalAutoCalculatedProperty(_entityPropertyInfo);

        [LocalizedDisplayName("CalculatedFieldDisplayName"), LocalizedDescription("CalculatedFieldDescription", true), Category("Вычисляемость")]
        [PropertyGridEditor(TemplateKey = "Pattern")]
        public string Pattern
        {
            // в основе системы вычисляемости: Pattern, UsePattern, Readonly, SaveCalculatedValue

            get { return PatternMetaProperty.GetPattern(_entityPropertyInfo); }
            set
            { 
                PatternMetaProperty.SetPattern(_entityPropertyInfo, value);
                // Only a non-empty pattern with UsePattern already on resets Mandatory; clearing
                // the pattern leaves Mandatory as it is.
                if (!String.IsNullOrEmpty(value) && UsePattern)
                {
                    // Если свойство не "вычисляемое" (не массив, не ReadOnly, есть Pattern) и при этом есть Formula, то Mandatory нужно в false (иначе свойство будет всегда вычисляться).
                    Mandatory = CoreFilter.Expression.Constant(false).ToString();
                    // Raised because the Mandatory visibility rule checks whether the property is
                    // calculated, which can change with the new pattern.
                    OnPropertyChanged(nameof(MandatoryMetaPropertyVisibility));
                }
                // Must run after SetPattern so listeners read the new value when the notifications
                // arrive.
                OnPatternChanged();
            }
          }

        [Browsable(false)]
        public bool UsePatternVisibility => PatternMetaPropertyVisibility && !Pattern.IsNullOrEmpty();

        [LocalizedDisplayName(nameof(Resources.PatternMetaProperty_UsePatternFormula), false)]
        [LocalizedDescription(nameof(Resources.PatternMetaProperty_UsePatternFormulaDescription), false)]
        [Category("Вычисляемость")]
        [PropertyGridEditor(TemplateKey = "UsePattern")]
        public bool UsePattern
        {
            // Reads through PropertyInfo, which returns the same object as _entityPropertyInfo.
            get { return PatternMetaProperty.GetUsePattern(PropertyInfo); }
            set
            {
                PatternMetaProperty.SetUsePattern(PropertyInfo, value);
                if (value) // Пользователю нельзя устанавливать: Pattern хоть что-то, UsePattern == true, а Editable = true, т.к. такое свойство будет расцениваться как вычисляемое (нельзя редактировать) и всё будет функционировать как будто Editable = false, что кажется будет не совсем логично.
                {
                    // Editable is switched on together with UsePattern; the Editable setter raises
                    // its own change notification.
                    this.Editable = true;
                    // Если свойство не "вычисляемое" (не массив, не ReadOnly, есть Pattern) и при этом есть Formula, то Mandatory нужно в false (иначе свойство будет всегда вычисляться).
                    Mandatory = CoreFilter.Expression.Constant(false).ToString();
                    // Raised so the grid re-checks whether the Mandatory row should stay visible
                    // after the formula is enabled.
                    OnPropertyChanged(nameof(MandatoryMetaPropertyVisibility));

                }
                // Runs for both true and false, so the dependent visibility rows refresh even when
                // the formula is switched off.
                OnUsePatternChanged();
            }
        }


        /// <summary>
        /// Saving the computed value is offered only when a visible pattern is in use and the
        /// property is not an array.
        /// </summary>
        [Browsable(false)]
        public bool SaveCalculatedValueVisibility => PatternMetaPropertyVisibility && UsePattern && !MetaPropertyHelper.IsArrayTypeProperty(_entityPropertyInfo);

        [LocalizedDisplayName(nameof(Resources.PatternMetaProperty_SaveCalculatedValue), false)]
        [LocalizedDescription(nameof(Resources.PatternMetaProperty_SaveCalculatedValueDescription), false)]
        [Category("Вычисляемость")]
        [PropertyGridEditor(TemplateKey = "SaveCalculatedValue")]
        public bool SaveCalculatedValue
        {
            get
            {
                return PatternMetaProperty.GetSaveCalculatedValue(_entityPropertyInfo);
            }
            set 
            { 
                PatternMetaProperty.SetSaveCalculatedValue(_entityPropertyInfo, value); OnPropertyChanged(nameof(SaveCalculatedValue));
            }
        }

        /// <summary>
        /// Collects the notifications after a UsePattern change: SaveCalculatedValueVisibility and
        /// ReadOnlyVisibility depend on it, and UsePattern itself is raised last.
        /// </summary>
        private void OnUsePatternChanged()
        {
            OnPropertyChanged(nameof(SaveCalculatedValueVisibility));
            OnPropertyChanged(nameof(UsePattern));
            OnPropertyChanged(nameof(ReadOnlyVisibility));
        }


        /// <summary>
        /// Collects the notifications after a Pattern change; UsePatternVisibility tests the
        /// pattern text and ReadOnlyVisibility tests whether the property is calculated.
        /// </summary>
        private void OnPatternChanged()
        {
            OnPropertyChanged(nameof(UsePatternVisibility));
            OnPropertyChanged(nameof(ReadOnlyVisibility));
            OnPropertyChanged(nameof(Pattern));
        }

        #endregion


        /// <summary>
        /// Data editors appear for reference-typed properties and for array properties.
        /// </summary>
        [Browsable(false)]
        public bool DataMetaPropertyVisibility => PropertyInfo.PropertyType.IsReferenceType || MetaPropertyHelper.IsArrayTypeProperty(_entityPropertyInfo);

        [LocalizedDisplayName("CreateIndexCaption"), LocalizedDescription("CreateIndexDescription", true)]
        [Category("Данные")]
        [PropertyGridEditor(TemplateKey = "CreateIndex")]
        public bool CreateIndex
        {
            get { return DataMetaProperty.GetCreateIndex(_entityPropertyInfo); }
            // Unlike most setters here, this one raises no PropertyChanged after storing the
            // value.
            set { DataMetaProperty.SetCreateIndex(_entityPropertyInfo, value); }
        }

        [LocalizedDisplayName("DataFilterDisplayName"), LocalizedDescription("DataFilterDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "Filter")]
        public String Filter
        {
            get { return DataMetaProperty.GetFilter(_entityPropertyInfo); }
            set { DataMetaProperty.SetFilter(_entityPropertyInfo, value); OnPropertyChanged(nameof(Filter)); }
        }

        /// <summary>
        /// Child types are offered only where the data group is visible and the helper finds child
        /// types for this property.
        /// </summary>
        [Browsable(false)]
        public bool ChildTypesVisibility =>DataMetaPropertyVisibility && EntityPropertyHelper.HasChildTypes(_entityPropertyInfo);

        [LocalizedDisplayName("DataChildTypesDisplayName"), LocalizedDescription("DataChildTypesDescription", true)]
        [Category("Данные")]
        [PropertyGridEditor(TemplateKey = "ChildTypes")]
        public String ChildTypes
        {
            get { return DataMetaProperty.GetChildTypesString(_entityPropertyInfo); }
            set { DataMetaProperty.SetChildTypes(_entityPropertyInfo, value); OnPropertyChanged(nameof(ChildTypes)); }
        }

        /// <summary>
        /// Shown for strings except types named "DataType", "EditorFormType" or "ListItemType";
        /// ContainerType and ResultType belong to this group.
        /// </summary>
        [Browsable(false)]
        public bool ExpressionEditorMetaPropertyVisibility => (_entityPropertyInfo.PropertyType.SystemType == typeof(string)
            && _entityPropertyInfo.PropertyType.Name != "DataType"
            && _entityPropertyInfo.PropertyType.Name != "EditorFormType"
            && _entityPropertyInfo.PropertyType.Name != "ListItemType");

        [LocalizedDisplayName("ContainerTypeValue"), LocalizedDescription("ContainerTypeValueDescription", true)]
        [Category("Данные")]
        [PropertyGridEditor(TemplateKey = "ContainerType")]
        public String ContainerType
        {
            get { return ExpressionEditorMetaProperty.GetContainerType(_entityPropertyInfo); }
            set { ExpressionEditorMetaProperty.SetContainerType(_entityPropertyInfo, value); OnPropertyChanged(nameof(ContainerType)); }
        }

        [LocalizedDisplayName("ResultTypeValue"), LocalizedDescription("ResultTypeValueDescription", true)]
        [Category("Данные")]
        [PropertyGridEditor(TemplateKey = "ResultType")]
        public String ResultType
        {
            get { return ExpressionEditorMetaProperty.GetResultType(_entityPropertyInfo); }
            set { ExpressionEditorMetaProperty.SetResultType(_entityPropertyInfo, value); OnPropertyChanged(nameof(ResultType)); }
        }

        [Browsable(false)]
        public bool MandatoryMetaPropertyVisibility
        {
            get
            {
                // Mandatory is offered only for non-calculated properties whose system type is one
                // of the listed primitives, DateTime, string, char or byte arrays, bool,
                // LogAction, Icon, an enum, IEntity, or a type implementing IValueInDbProvider.
                var type = _entityPropertyInfo.PropertyType.SystemType;
                return !MetaPropertyHelper.IsCalculatedProperty(_entityPropertyInfo)
                    && (type == typeof(short) || type == typeof(int) || type == typeof(long)
                    || type == typeof(double) || type == typeof(decimal) || type == typeof(DateTime)
                    || type == typeof(string) || type == typeof(char[]) || type == typeof(byte[])
                    || type == typeof(bool) || type == typeof(LogAction)
                    || type == typeof(Icon) || typeof(IValueInDbProvider).IsAssignableFrom(type)
                    || type.IsEnum || type == typeof(IEntity) || type == typeof(IArrayType<>));

            }
        }

        [LocalizedDisplayName("Mandatory"), LocalizedDescription("MandatoryDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "Mandatory")]
        public String Mandatory
        {
            // The getter returns the mandatory pattern text, so the grid shows an expression
            // string, e.g. the constant false text written by the Pattern and UsePattern setters.
            get { return MandatoryMetaProperty.GetMandatoryPattern(_entityPropertyInfo); }
            set { MandatoryMetaProperty.SetMandatory(_entityPropertyInfo, value); OnPropertyChanged(nameof(Mandatory)); }
        }

        /// <summary>
        /// Same rule as Mandatory, minus properties that MetaPropertyHelper marks as embedded.
        /// </summary>
        [Browsable(false)]
        public bool DefaultValueVisibility => MandatoryMetaPropertyVisibility && !MetaPropertyHelper.IsEmbeddedProperty(_entityPropertyInfo);

        [LocalizedDisplayName("DefaultValue"), LocalizedDescription("DefaultValueFull", true)]
        [Category("Данные")]
        [PropertyGridEditor(TemplateKey = "DefaultValue")]
        public string DefaultValue
        {
            get
            {
                string defaultValue = MandatoryMetaProperty.GetDefaultValue(_entityPropertyInfo);
                // For string properties a stored value is wrapped in quotes for display, e.g. abc
                // becomes "abc"; a value that already starts or ends with a quote is returned as
                // is, and null stays null.
                if (_entityPropertyInfo.PropertyType.SystemType == typeof(String) && defaultValue != null && !defaultValue.StartsWith("\"") && !defaultValue.EndsWith("\""))
                {
                    defaultValue = "\"" + defaultValue + "\"";
                }

                return defaultValue;

            }
            // The setter stores the grid text unchanged, so a quoted string shown by the getter is
            // written back with its quotes.
            set { MandatoryMetaProperty.SetDefaultValue(_entityPropertyInfo, value); OnPropertyChanged(nameof(DefaultValue)); }
        }

        /// <summary>
        /// Shown for reference types that are not additional entity types, or for arrays whose
        /// element type is not an additional entity type.
        /// </summary>
        [Browsable(false)]
        public bool DeletePolicyVisibility => (_entityPropertyInfo.PropertyType.IsReferenceType && !_entityPropertyInfo.PropertyType.IsAdditionalEntityType())
            || (MetaPropertyHelper.IsArrayTypeProperty(_entityPropertyInfo) && !MetaPropertyHelper.GetArrayElementType(_entityPropertyInfo).IsAdditionalEntityType());

        [LocalizedDisplayName("DeletePolicyValue"), LocalizedDescription("DeletePolicyValueDescription", true)]
        [Category("Данные")]
        [PropertyGridEditor(TemplateKey = "DeletePolicy")]
        public DeletePolicy DeletePolicy
        {
            get { return DeletePolicyMetaProperty.GetDeletePolicy(_entityPropertyInfo); }
            set { DeletePolicyMetaProperty.SetDeletePolicy(_entityPropertyInfo, value); OnPropertyChanged(nameof(DeletePolicy)); }
        }

        [Browsable(false)]
        public bool ArrayMetaPropertyVisibility => MetaPropertyHelper.IsArrayTypeProperty(_entityPropertyInfo);

        /// <summary>
        /// Gives the same result as IsNew: array settings stay editable only while the property has
        /// not been saved yet.
        /// </summary>
        [Browsable(false)]
        public bool ArrayMetaPropertyEnabled => _parentViewModel.IsPropertyNew(_entityPropertyInfo);

        [LocalizedDisplayName("TypeOfArrayElements"), LocalizedDescription("TypeOfArrayElementsDescription", true)]
        [Category("Данные")]
        [PropertyGridEditor(TemplateKey = "ArrayEntityTypeName")]
        public string ArrayEntityTypeName
        {
            get
            { 
                return ArrayMetaProperty.GetArrayEntityTypeName(_entityPropertyInfo);
            }
            set 
            { 
                // Changing the element type can change both the child type and delete policy
                // rules, so those visibility flags are raised alongside the name itself.
                ArrayMetaProperty.SetArrayEntityTypeName(_entityPropertyInfo, value);
                OnPropertyChanged(nameof(ChildTypesVisibility));
                OnPropertyChanged(nameof(ArrayEntityTypeName));
                OnPropertyChanged(nameof(DeletePolicyVisibility));
            }
        }

        [LocalizedDisplayName("ArrayItemSeparatorDisplayName"), LocalizedDescription("ArrayItemSeparatorDescription", true)]
        [Category("Данные")]
        [PropertyGridEditor(TemplateKey = "ArrayItemSeparator")]
        public string ArrayItemSeparator
        {
            get { return ArrayMetaProperty.GetArrayItemSeparator(_entityPropertyInfo); }
            set { ArrayMetaProperty.SetArrayItemSeparator(_entityPropertyInfo, value); OnPropertyChanged(nameof(ArrayItemSeparator)); }
        }

        [LocalizedDisplayName("UniqueItemsOnlyDisplayName"), LocalizedDescription("UniqueItemsOnlyPropertyNameDescription", true)]
        [Category("Данные")]
        [PropertyGridEditor(TemplateKey = "UniqueItemsOnly")]
        public bool UniqueItemsOnly
        {
            get { return ArrayMetaProperty.GetUniqueItemsOnly(_entityPropertyInfo); }
            set { ArrayMetaProperty.SetUniqueItemsOnly(_entityPropertyInfo, value); OnPropertyChanged(nameof(UniqueItemsOnly)); }
        }


        /// <summary>
        /// ReadOnly is offered only while the property is not calculated; the pattern helpers
        /// re-raise this flag whenever Pattern or UsePattern changes.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnlyVisibility => !MetaPropertyHelper.IsCalculatedProperty(_entityPropertyInfo);

        [LocalizedDisplayName("ReadOnly"), LocalizedDescription("ReadOnlyDescription", true)]
        [Category("Интерфейс")]
        [PropertyGridEditor(TemplateKey = "ReadOnly")]
        public String ReadOnly
        {
            // Read-only is held as a string, like Browsable and Mandatory, so it can carry an
            // expression rather than a plain bool.
            get { return ReadOnlyMetaProperty.GetReadOnlyString(_entityPropertyInfo); }
            set { ReadOnlyMetaProperty.SetReadOnly(_entityPropertyInfo, value); OnPropertyChanged(nameof(ReadOnly)); }
        }
        #endregion
    }
}

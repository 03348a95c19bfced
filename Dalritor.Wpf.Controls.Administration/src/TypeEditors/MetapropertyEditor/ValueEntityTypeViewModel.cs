/*
 * Exposes the meta-properties of one ValueEntityType as property-grid rows. Each editable property
 * reads and writes through a static helper for its meta-property kind, passing the wrapped entity
 * type. Each setter then raises PropertyChanged, with extra notifications where another displayed
 * value depends on the change. The Browsable(false) flags decide which groups apply, using the
 * entity type's SystemType, its Name and IsColorType. They are plain getters and raise no change
 * notifications of their own. DisplayItemList is derived from the stored item-list string through
 * the ItemListConverter built in the constructor.
 */
using System;
using System.ComponentModel;
using DevExpress.Mvvm.DataAnnotations;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    public class ValueEntityTypeViewModel : EntityTypeViewModel
    {
        /// <summary>
        /// Every getter and setter below goes through this instance; no meta-property value is
        /// cached in the view model.
        /// </summary>
        private readonly ValueEntityType _valueEntityType;

        public ValueEntityTypeViewModel(ValueEntityType valueEntityType) : base(valueEntityType)
        {
            _valueEntityType = valueEntityType;
            // Built once from the same entity type and reused each time DisplayItemList is read.
            ItemListConverter = new ItemListConverter(_valueEntityType);
        }

        #region MetaProperty

        #region ItemList

        [Browsable(false)]
        public bool ItemListMetaPropertyVisible
        {
            get
            {
                // && binds tighter than ||, so the EditorFormType exclusion applies only to
                // string. For example, a string type named EditorFormType gives false, while an
                // int type gives true whatever its name. Any other system type, such as bool or
                // float, gives false.
                Type systemType = _valueEntityType.SystemType;
                return systemType == typeof(short) ||
                       systemType == typeof(int) ||
                       systemType == typeof(long) ||
                       systemType == typeof(double) ||
                       systemType == typeof(decimal) ||
                       systemType == typeof(DateTime) ||
                       systemType == typeof(string) && _valueEntityType.Name != "EditorFormType";
            }
        }

        [Browsable(false)]
        public bool EditableVisible
        {
            get
            {
                // Narrower than the item-list flag. An int type for which IsColorType is true
                // shows the item list but hides Editable, and so does a string type named
                // DataType.
                return ItemListMetaPropertyVisible && _valueEntityType.Name != "DataType" && !_valueEntityType.IsColorType();
            }
        }

        [Browsable(false)]
        public string ItemList
        {
            // Reads the stored string on every access rather than keeping a copy.
            get => ItemListMetaProperty.GetItemListString(_valueEntityType);
            set
            {
                ItemListMetaProperty.SetItemList(_valueEntityType, value);
                // DisplayItemList is computed from the same string, so its row must be told to
                // re-read as well.
                OnPropertyChanged("ItemList");
                OnPropertyChanged("DisplayItemList");
            }
        }

        [LocalizedDisplayName("ItemListDisplayName")]
        [LocalizedDescription("ItemListDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "ItemList")]
        public string DisplayItemList
        {
            // Converts the raw item-list string, passing null for target type, parameter and
            // culture. The result is cast with as, so a non-string result reads as null. The
            // setter ignores its value, so this row only changes through ItemList or ShowDateTime
            // notifications.
            get => ItemListConverter.Convert(ItemListMetaProperty.GetItemListString(_valueEntityType), null, null, null) as string;
            set { }
        }

        [Browsable(false)]
        public ItemListConverter ItemListConverter { get; }

        #endregion

        #region Editable

        [LocalizedDisplayName("EditableDisplayName")]
        [LocalizedDescription("EditableDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "Editable")]
        public bool Editable
        {
            // Stored by the same ItemListMetaProperty helper that holds the item list itself.
            get => ItemListMetaProperty.GetEditable(_valueEntityType);
            set
            {
                ItemListMetaProperty.SetEditable(_valueEntityType, value);
                OnPropertyChanged("Editable");
            }
        }

        #endregion

        #region PrecisionMetaProperty

        [Browsable(false)]
        public bool PrecisionMetaPropertyVisibility
        {
            // Precision and Scale rows apply only to decimal types.
            get => _valueEntityType.SystemType == typeof(decimal);
        }

        [LocalizedDisplayName("Precision")]
        [LocalizedDescription("PrecisionDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "Precision")]
        public int Precision
        {
            get => PrecisionMetaProperty.GetPrecision(_valueEntityType);
            set
            {
                PrecisionMetaProperty.SetPrecision(_valueEntityType, value);
                OnPropertyChanged("Precision");
            }
        }

        [LocalizedDisplayName("Scale")]
        [LocalizedDescription("ScaleDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "Scale")]
        public int Scale
        {
            get => PrecisionMetaProperty.GetScale(_valueEntityType);
            set
            {
                PrecisionMetaProperty.SetScale(_valueEntityType, value);
                OnPropertyChanged("Scale");
            }
        }

        #endregion

        #region MinMaxMetaProperty

        [Browsable(false)]
        public bool MinMaxMetaPropertyVisible
        {
            get
            {
                Type systemType = _valueEntityType.SystemType;
                // && binds tighter than ||: decimal always passes, int passes unless IsColorType,
                // and double passes unless it is named TimeSpan or Time. For example, a double
                // named Time gives false, and long or short gives false whatever the name.
                return systemType == typeof(decimal) ||
                       systemType == typeof(int) && !_valueEntityType.IsColorType() ||
                       systemType == typeof(double) && _valueEntityType.Name != "TimeSpan" && _valueEntityType.Name != "Time";
            }
        }

        [LocalizedDisplayName("MinValue")]
        [LocalizedDescription("MinValueDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "MinValue")]
        public object MinValue
        {
            // Typed as object so one row serves decimal, int and double bounds. The value is
            // handed to MinMaxMetaProperty as it comes from the editor.
            get => MinMaxMetaProperty.GetMinValue(_valueEntityType);
            set
            {
                MinMaxMetaProperty.SetMinValue(_valueEntityType, value);
                OnPropertyChanged("MinValue");
            }
        }

        [LocalizedDisplayName("MaxValue")]
        [LocalizedDescription("MaxValueDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "MaxValue")]
        public object MaxValue
        {
            get => MinMaxMetaProperty.GetMaxValue(_valueEntityType);
            set
            {
                MinMaxMetaProperty.SetMaxValue(_valueEntityType, value);
                OnPropertyChanged("MaxValue");
            }
        }

        #endregion

        #region DateFormatMetaProperty Property

        [Browsable(false)]
        public bool DateFormatMetaPropertyVisibility
        {
            // Only DateTime types show the date display setting.
            get => _valueEntityType.SystemType == typeof(DateTime);
        }

        [LocalizedDisplayName("ShowDateTime")]
        [LocalizedDescription("ShowDateTimeDescription", true)]
        [Category("Данные")]
        [PropertyGridEditor(TemplateKey = "ShowDateTime")]
        public bool ShowDateTime
        {
            get => DateFormatMetaProperty.GetShowDateTime(_valueEntityType);
            set
            {
                DateFormatMetaProperty.SetShowDateTime(_valueEntityType, value);
                OnPropertyChanged("ShowDateTime");
                // DateTime is one of the item-list types, so the item-list row is told to re-read
                // its converted text after this setting changes.
                OnPropertyChanged("DisplayItemList");
            }
        }

        #endregion

        #region MaxLengthMetaProperty Property

        [Browsable(false)]
        public bool MaxLengthMetaPropertyVisibility
        {
            // Same condition as RegexMetaPropertyVisibility. For example, a string type named
            // DataType still shows the item list, but neither max length nor the input pattern.
            get => _valueEntityType.SystemType == typeof(string) &&
                   _valueEntityType.Name != "DataType" &&
                   _valueEntityType.Name != "EditorFormType";
        }

        [LocalizedDisplayName("MaxLengthValue")]
        [LocalizedDescription("MaxLengthValueDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "MaxLength")]
        public int MaxLength
        {
            get => MaxLengthMetaProperty.GetMaxLength(_valueEntityType);
            set
            {
                MaxLengthMetaProperty.SetMaxLength(_valueEntityType, value);
                OnPropertyChanged("MaxLength");
            }
        }

        #endregion

        #region RegexMetaProperty

        [Browsable(false)]
        public bool RegexMetaPropertyVisibility
        {
            get => _valueEntityType.SystemType == typeof(string) &&
                   _valueEntityType.Name != "DataType" &&
                   _valueEntityType.Name != "EditorFormType";
        }

        [LocalizedDisplayName("RegExpression")]
        [LocalizedDescription("RegExpressionDescription", true)]
        [Category("Шаблон ввода")]
        [PropertyGridEditor(TemplateKey = "RegExpression")]
        public string RegExpression
        {
            // The pattern is stored on the entity type through RegexMetaProperty; this view model
            // does not check it.
            get => RegexMetaProperty.GetRegExpression(_valueEntityType);
            set
            {
                RegexMetaProperty.SetRegExpression(_valueEntityType, value);
                OnPropertyChanged("RegExpression");
            }
        }

        [LocalizedDisplayName("RegExpressionMessage")]
        [LocalizedDescription("RegExpressionMessageDescription", true)]
        [Category("Шаблон ввода")]
        [PropertyGridEditor(TemplateKey = "Message")]
        public string Message
        {
            // Shares the input-pattern category with RegExpression and stores its text through the
            // same RegexMetaProperty helper.
            get => RegexMetaProperty.GetRegMesssage(_valueEntityType);
            set
            {
                RegexMetaProperty.SetRegMessage(_valueEntityType, value);
                OnPropertyChanged("RegExpression");
            }
        }

        #endregion

        #region ListItemTypeMetaProperty

        [Browsable(false)]
        public bool ListItemTypeMetaPropertyVisibility
        {
            // Chosen by type name alone, regardless of SystemType.
            get => _valueEntityType.Name == "ListItemType";
        }

        [LocalizedDisplayName("MaxItemLengthValue")]
        [LocalizedDescription("MaxItemLengthValueDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "MaxItemLength")]
        public int MaxItemLength
        {
            // Both list-item settings go through ListItemTypeMetaProperty for this entity type.
            get => ListItemTypeMetaProperty.GetMaxItemLength(_valueEntityType);
            set
            {
                ListItemTypeMetaProperty.SetMaxItemLength(_valueEntityType, value);
                OnPropertyChanged("MaxItemLength");
            }
        }

        [LocalizedDisplayName("ListItemSeparator")]
        [LocalizedDescription("ListItemSeparatorDescription", true)]
        [Category("Ограничения")]
        [PropertyGridEditor(TemplateKey = "ListItemSeparator")]
        public string ListItemSeparator
        {
            get => ListItemTypeMetaProperty.GetListItemSeparator(_valueEntityType);
            set
            {
                ListItemTypeMetaProperty.SetListItemSeparator(_valueEntityType, value);
                OnPropertyChanged("ListItemSeparator");
            }
        }

        #endregion

        #region UIMetaProperty

        [LocalizedDisplayName("DisplayName")]
        [LocalizedDescription("DisplayNameDescription", true)]
        [Category("Интерфейс")]
        [PropertyGridEditor(TemplateKey = "DisplayName")]
        public override string DisplayName
        {
            // Overrides the base member so reads and writes go to UIMetaProperty for this entity
            // type.
            get => UIMetaProperty.GetDisplayName(_valueEntityType);
            set
            {
                UIMetaProperty.SetDisplayName(_valueEntityType, value);
                OnPropertyChanged("DisplayName");
            }
        }

        [LocalizedDisplayName("Description")]
        [LocalizedDescription("DescriptionDescription", true)]
        [Category("Интерфейс")]
        [PropertyGridEditor(TemplateKey = "Description")]
        public string Description
        {
            // Stored through UIMetaProperty alongside DisplayName, Category and Browsable, all
            // under the interface category.
            get => UIMetaProperty.GetDescription(_valueEntityType);
            set
            {
                UIMetaProperty.SetDescription(_valueEntityType, value);
                OnPropertyChanged("Description");
            }
        }

        [LocalizedDisplayName("Category")]
        [LocalizedDescription("CategoryDescription", true)]
        [Category("Интерфейс")]
        [PropertyGridEditor(TemplateKey = "Category")]
        public string Category
        {
            get => UIMetaProperty.GetCategory(_valueEntityType);
            set
            {
                UIMetaProperty.SetCategory(_valueEntityType, value);
                OnPropertyChanged("Category");
            }
        }

        /// <summary>
        /// Not related to the Browsable(false) attributes in this class: those hide rows of this
        /// grid, while this value is stored on the entity type through UIMetaProperty.
        /// </summary>
        [LocalizedDisplayName("Browsable")]
        [LocalizedDescription("BrowsableDescription", true)]
        [Category("Интерфейс")]
        [PropertyGridEditor(TemplateKey = "BrowsableBoolean")]
        public bool Browsable
        {
            get => UIMetaProperty.GetBrowsable(_valueEntityType);
            set
            {
                UIMetaProperty.SetBrowsable(_valueEntityType, value);
                OnPropertyChanged("Browsable");
            }
        }

        #endregion

        #endregion
    }
}

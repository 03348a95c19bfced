/*
 * Wraps one notification rule for editing in a property grid: each visible property reads from and
 * writes straight into the wrapped rule, then raises a change notification. Expression properties
 * are shown as text and parsed back into expression objects through the injected parser on every
 * write. The body report drives a map of report parameters: RefreshReportParameters builds one
 * entry per report parameter and fills in values from the rule's flat ReportParameters string,
 * while the Parameters setter writes that string back. The constructor must set the entity type
 * and services before the parameters are loaded, and the child-type editor flag is kept as the
 * inverse of WorkForAllChildTypes.
 */
namespace Dalritor.Notifications.Controls.NotificationRulesEditor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Media;
    using Dalritor.Core.Common.Attributes;
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.EntityFilter;
    using Dalritor.ExpressReport;
    using Dalritor.Notifications;
    using Dalritor.Notifications.Controls.Properties;
    using Dalritor.Wpf.Controls.Core;
    using Dalritor.Wpf.Controls.DataStruct.Expressions;
    using Dalritor.Wpf.Controls.ExpressionToPropertyMap;

    using DevExpress.Mvvm.DataAnnotations;
    using Dalritor.Core.Extensions;

    /// <summary>
    /// Модель представления правила уведомлений.
    /// </summary>
    public class NotificationRuleViewModel : ViewModelBase
    {
        /// <summary>
        /// Фабрика редакторов выражений.
        /// </summary>
        private readonly IExpressionEditorFactory _expressionEditorFactory;

        /// <summary>
        /// Интерфейс парсинга выражения.
        /// </summary>
        private readonly IExpressionParsing _expressionParsing;

        /// <summary>
        /// Интерфейс конвертирования выражения.
        /// </summary>
        private readonly IExpressionConverter _expressionConverter;

        /// <summary>
        /// Параметры.
        /// </summary>
        private ExpressionToPropertyMapViewModel _parameters;

        /// <summary>
        /// Флаг необходимости отображения свойства "Применять правило только для текущего типа сущности".
        /// </summary>
        private bool _showChildTypesEditor;

        /// <summary>
        /// Конструктор модели представления правила уведомлений.
        /// </summary>
        /// <param name="rule">Правило.</param>
        /// <param name="type">Тип.</param>
        /// <param name="expressionEditorFactory">Фабрика редакторов выражений.</param>
        /// <param name="expressionParsing">Интерфейс парсинга выражения.</param>
        /// <param name="expressionConverter">Интерфейс конвертирования выражения.</param>
        public NotificationRuleViewModel(
            NotificationRule rule,
            EntityType type,
            IExpressionEditorFactory expressionEditorFactory,
            IExpressionParsing expressionParsing,
            IExpressionConverter expressionConverter)
        {
            // The entity type and the three services are stored before RefreshReportParameters
            // runs at the end, because that method reads DataType, the converter and the editor
            // factory; calling it earlier would meet unset fields.
            DataType = type;
            _expressionEditorFactory = expressionEditorFactory;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            Rule = rule;
            // The editor flag starts as the inverse of the stored rule setting; afterwards only
            // the WorkForAllChildTypes setter keeps the two in step.
            ShowChildTypesEditor = !Rule.EnabledForAllChildTypes;
            RefreshReportParameters();
        }

        /// <summary>
        /// Признак нахождения свойств в режиме readonly.
        /// </summary>
        [Browsable(false)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Применяемое правило.
        /// </summary>
        [Browsable(false)]
        public NotificationRule Rule { get; }

        /// <summary>
        /// Название правила.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_Name_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_Name_DisplayName")]
        [PropertyGridEditor(TemplateKey = "SimpleTemplate")]
        public string Name
        {
            get => Rule.Name;
            set
            {
                // Writes go directly into the wrapped rule, so the rule object is edited in place;
                // this view model keeps no copy to restore from.
                Rule.Name = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Описание правила.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_Description_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_Description_DisplayName")]
        [PropertyGridEditor(TemplateKey = "SimpleTemplate")]
        public string Description
        {
            get => Rule.Description;
            set
            {
                Rule.Description = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Выражение для формирования адреса уведомления.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_AddressExpression_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_AddressExpression_DisplayName")]
        [PropertyGridEditor(TemplateKey = "AddressExpression")]
        public string AddressExpression
        {
            // Null when the rule has no address expression; otherwise the text shown is the parsed
            // expression's ToString, which is not necessarily the exact string the user typed.
            get => Rule.AddressExpression?.ToString();
            set
            {
                // Every edit is reparsed through the injected parser and the result replaces the
                // stored expression; the condition, subject and body expressions follow the same
                // pattern.
                Rule.AddressExpression = _expressionParsing.Parse(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Тип данных.
        /// </summary>
        [Browsable(false)]
        public EntityType DataType { get; }

        /// <summary>
        /// Название типа данных.
        /// </summary>
        [Browsable(false)]
        public string DataTypeCaption => DataType.DisplayName;

        /// <summary>
        /// Флаг, определяющий, что правило должно быть применено для всех дочерних типов сущностей.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_WorkForAllChildTypes_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_WorkForAllChildTypes_DisplayName")]
        [PropertyGridEditor(TemplateKey = "SimpleBooleanTemplate")]
        public bool WorkForAllChildTypes
        {
            get => Rule.EnabledForAllChildTypes;
            set
            {
                Rule.EnabledForAllChildTypes = value;
                // Turning the flag on hides the child-type filter editor and turning it off shows
                // it; ChildTypes itself is left untouched either way, so a filter entered earlier
                // stays in the rule.
                ShowChildTypesEditor = !value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Флаг необходимости отображения свойства "Применять правило только для текущего типа сущности".
        /// </summary>
        [Browsable(false)]
        public bool ShowChildTypesEditor
        {
            get =>
                _showChildTypesEditor;
            set => SetPropertyValue(ref _showChildTypesEditor, value);
        }

        /// <summary>
        /// Фильтр для выбранных типов дочерних сущностей.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_ChildTypes_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_ChildTypes_DisplayName")]
        [PropertyGridEditor(TemplateKey = "ChildTypes")]
        public string ChildTypes
        {
            get => Rule.ChildTypes;
            set
            {
                Rule.ChildTypes = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Задает флаг активности правила.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_Enabled_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_Enabled_DisplayName")]
        [PropertyGridEditor(TemplateKey = "SimpleBooleanTemplate")]
        public bool Enabled
        {
            get => Rule.Enabled;
            set
            {
                Rule.Enabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Условие генерации уведомления.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_ConditionExpression_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_ConditionExpression_DisplayName")]
        [PropertyGridEditor(TemplateKey = "Condition")]
        public string ConditionExpression
        {
            get => Rule.ConditionExpression?.ToString();
            set
            {
                Rule.ConditionExpression = _expressionParsing.Parse(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Задает необходимость отправки его по почте.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_SendEmail_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_SendEmail_DisplayName")]
        [PropertyGridEditor(TemplateKey = "SimpleBooleanTemplate")]
        public bool SendEmail
        {
            get => Rule.SendEmail;
            set
            {
                Rule.SendEmail = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Расписание проверки условий - в формате cron. Если не заполнено - то при каждом событии изменения сущности.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_SchedulerInfo_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_SchedulerInfo_DisplayName")]
        [PropertyGridEditor(TemplateKey = "SchedulerInfo")]
        public string SchedulerInfo
        {
            get => Rule.SchedulerInfo;
            set
            {
                // The cron text is stored as entered; nothing in this class checks its syntax.
                Rule.SchedulerInfo = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Выражение генерации для темы уведомлений.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_SubjectExpression_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_SubjectExpression_DisplayName")]
        [PropertyGridEditor(TemplateKey = "SubjectExpression")]
        public string SubjectExpression
        {
            get => Rule.SubjectExpression?.ToString();
            set
            {
                Rule.SubjectExpression = _expressionParsing.Parse(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Выражение генерации для тела уведомлений.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_BodyExpression_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_BodyExpression_DisplayName")]
        [PropertyGridEditor(TemplateKey = "BodyExpression")]
        public string BodyExpression
        {
            get => Rule.BodyExpression?.ToString();
            set
            {
                Rule.BodyExpression = _expressionParsing.Parse(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Отчет для тела УВЕДОМЛЕНИЯ. Если задан - то BodyExpression игнорируется.
        /// </summary>
        [LocalizedDescription(typeof(Resources), "NotificationRule_BodyReport_Description")]
        [LocalizedDisplayName(typeof(Resources), "NotificationRule_BodyReport_DisplayName")]
        [PropertyGridEditor(TemplateKey = "ReportTemplate")]
        public ReportView BodyReport
        {
            get => Rule.BodyReport;
            set
            {
                Rule.BodyReport = value;
                // Changing the report rebuilds the parameter map from the new report's parameter
                // list; values saved in Rule.ReportParameters are reapplied to parameters whose
                // names still match, and the others are left out of the map but stay in the stored
                // string.
                RefreshReportParameters();
                OnPropertyChanged();
                OnPropertyChanged(nameof(Parameters));
            }
        }

        /// <summary>
        /// Обновляет параметры отчета.
        /// </summary>
        private void RefreshReportParameters()
        {
            // One editor entry per parameter of the selected report, with its entity type resolved
            // by name through the data type's model and its mandatory flag, default value and
            // array flag carried over; with no report the list is empty, so the map has no
            // entries.
            var list = BodyReport?.Parameters.Select(p => new ExpressionToPropertyViewModel(
                        _expressionConverter,
                        p.Key,
                        p.Name,
                        "Основное",
                        DataType,
                        DataType.Model.GetEntityType(p.TypeName),
                        null,
                        p.IsMandatory,
                        p.DefaultValue,
                        p.IsArray)).ToList() ?? new List<ExpressionToPropertyViewModel>();

            var parameters = new ExpressionToPropertyMapViewModel(
                list,
                _expressionEditorFactory);

            // The stored string has the form name:value;name:value. For example
            // "Count:5;Filter:a<semicolon>b" gives Count the value 5 and Filter the value a;b,
            // since the placeholders are turned back into the separators they escape.
            if (Rule.ReportParameters != null)
            {
                foreach (var property in Rule.ReportParameters.Split(';'))
                {
                    var pair = property.Split(':');
                    // Entries that do not split into exactly one name and one value are skipped;
                    // this covers the single empty entry produced when the stored string is empty.
                    if (pair.Length != 2)
                    {
                        continue;
                    }

                    // Names with no matching parameter in the current report are ignored, and if a
                    // name repeats in the string, the later entry's value wins.
                    var viewModel = parameters.Properties.FirstOrDefault(p => p.Name == pair[0]);
                    if (viewModel != null)
                    {
                        viewModel.Result = pair[1].Replace("<colon>", ":").Replace("<semicolon>", ";");
                    }
                }
            }

            // Assigned to the field, not through the Parameters setter, so loading the map does
            // not rewrite Rule.ReportParameters.
            _parameters = parameters;

            OnPropertyChanged(nameof(Parameters));
        }

        /// <summary>
        /// Задает параметры для генерации отчет для тела уведомления.
        /// </summary>
        [Description("Задает параметры для генерации отчет для тела уведомления. ")]
        [DisplayName("Параметры отчета")]
        [PropertyGridEditor(TemplateKey = "ExpressionToPropertyMapTemplate")]
        public ExpressionToPropertyMapViewModel Parameters
        {
            get => _parameters;
            set
            {
                _parameters = value;
                // Serialises every entry as name:value joined by semicolons, escaping colons and
                // semicolons inside values so the parsing in RefreshReportParameters can split
                // them again; a null result is written as an empty value, so Count with null gives
                // "Count:".
                Rule.ReportParameters = string.Join(";", _parameters.Properties.Select(p => p.Name + ":" + p.Result?.Replace(":", "<colon>").Replace(";", "<semicolon>")));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Задает цвет для тела уведомления.
        /// </summary>
        [Description("Задает цвет для тела увемомления.")]
        [DisplayName("Цвет")]
        [PropertyGridEditor(TemplateKey = "Color")]
        public Color Color
        {
            get
            {
                // A rule without a stored colour is shown as black; nothing is written back to the
                // rule until a colour is set.
                if (Rule.Color != null)
                {
                    // The integer is unpacked as ARGB with alpha in the top byte: on a
                    // little-endian machine 0xFF336699 gives bytes 99, 66, 33, FF, so alpha is FF,
                    // red 33, green 66 and blue 99.
                    var bytes = BitConverter.GetBytes(Rule.Color.Value);
                    return Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
                }

                return Colors.Black;
            }
            set
            {
                // The chosen colour is stored as a single integer, which the getter above unpacks
                // again.
                Rule.Color = value.ToInt32();
                OnPropertyChanged();
            }
        }
    }
}

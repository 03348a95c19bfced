using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Dependency;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// Реализует интерфейс для отображения компонентов отчетов
    /// </summary>
    public class ReportView : IDalritorDependency
    {
        [Browsable(false)] 
        public readonly Guid GroupUid;

        /// <summary>
        /// The parameters and data sources arrive as XML and are converted once here. The display
        /// strings are built from them immediately.
        /// </summary>
        public ReportView(Guid uid, string name, string groupName, Guid groupUID, bool hasPreview, bool callFromMenu, string parameters, string dataSources, string documentName, IEntityIcon icon,
            IReportManager expressReportUtils, IExpressReportCreator expressReportCreator, IExpressionConverter expressionConverter)
        {
            GroupUid = groupUID;
            UID = uid;
            Name = name;
            // An empty or null group name falls back to the shared unknown-group name.
            DisplayGroup = !string.IsNullOrEmpty(groupName) ? groupName : ReportManager.UnknownGroupName;
            PreviewOnGeneration = hasPreview;
            CallFromMenu = callFromMenu;
            Parameters = expressReportUtils.ConvertXmlToData<List<ExpressReportParameter>>(parameters);
            Icon = icon;
            // The report shows in an object's menu when any parameter is marked for calling from
            // an object. A null parameter list gives false.
            CallFromObject = Parameters != null && Parameters.Any(it => it.CallFromObject);
            EntityTypeContext context = new EntityTypeContext(expressReportCreator.CreateFakeEntityType(Parameters));
            // The document name is stored in system form. It is converted to display form against
            // a parameter entity type built from this report's parameters.
            DisplayDocumentName = expressionConverter.ExpressionSystemToDisplay(documentName, context, ExpressionType.GetStringType(context.Model));

            // Non-virtual and virtual parameters are listed separately. A null parameter list is
            // passed through as null.
            CommonParametersList = ExpressReportParameter.ListToString(Parameters?.Where(p => !p.IsVirtual));
            VirtualParametersList = ExpressReportParameter.ListToString(Parameters?.Where(p => p.IsVirtual));

            var dataSourcesList = expressReportUtils.ConvertXmlToData<List<ExpressReportDataSource>>(dataSources);
            DataSourceList = ExpressReportDataSource.ListToString(dataSourcesList);
        }

        [Browsable(false)]
        public Guid UID { get; private set; }
        /// <summary>
        /// Имя компонента
        /// </summary>
        [LocalizedDisplayName("ExpressReport_Name")]
        public string Name { get; private set; }
        /// <summary>
        /// Группа, в которой лежит компонента (для групппировки)
        /// </summary>
        [LocalizedDisplayName("ExpressReport_Group")]
        public string DisplayGroup { get; private set; }
        /// <summary>
        /// Выводить отчет в меню объекта (для отчетов, вызываемых из главного меню автоматически выводятся все указанные в качестве входных параметров компоненты)
        /// </summary>
        [LocalizedDisplayName("ExpressReport_FromObject")]
        public bool CallFromObject { get; private set; }
        /// <summary>
        /// Выводить отчет в главное меню 
        /// </summary>
        [LocalizedDisplayName("ExpressReport_FromMenu")]
        public bool CallFromMenu { get; private set; }
        /// <summary>
        /// Предварительный просмотр при генерации
        /// </summary>
        [LocalizedDisplayName("ExpressReport_Preview")]
        public bool PreviewOnGeneration { get; private set; }
        /// <summary>
        /// Значок отчета для отображения интерфейсе системы
        /// </summary>
        [Browsable(false)]
        public Image IconImage { get; private set; }
        [Browsable(false)] public System.Windows.Media.ImageSource IconImageSource { get; private set; }
        [Browsable(false)]
        public IEntityIcon Icon
        {
            get => _icon;
            // Setting the icon also rebuilds both image forms. Null clears them.
            set
            {
                _icon = value;
                IconImage = ImageHelper.GetImage(value?.RawData);
                IconImageSource = value?.Bitmap;
            }
        }
        /// <summary>
        /// Входные параметры отчета
        /// </summary>
        [Browsable(false)]
        public List<ExpressReportParameter> Parameters { get; }
        /// <summary>
        /// Флаг для пометки отчетов, вызываемых из главного меню автоматически для непосредственного вызова - распознается внутри приложения
        /// </summary>
        [Browsable(false)]
        public bool IsDirectCall { get; set; }
        [Browsable(false)]
        public string DisplayDocumentName { get; }
        /// <summary>
        /// Строка для общих параметров отчета
        /// </summary>
        [Browsable(false)]
        public string CommonParametersList { get; }
        /// <summary>
        /// Строка для виртуальных параметров отчета
        /// </summary>
        [Browsable(false)]
        public string VirtualParametersList { get; }
        /// <summary>
        /// Строка для описания источников данных (DataSource)
        /// </summary>
        [Browsable(false)]
        public string DataSourceList { get; }

        /// <summary>
        /// Переопределенный метод для отображения имени отчета в List
        /// </summary>
        /// <returns></returns>
        public override string ToString() => Name;

        private IEntityIcon _icon;
    }
}

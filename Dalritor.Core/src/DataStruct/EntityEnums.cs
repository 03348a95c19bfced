/*
 * Shared data-layer enumerations: sort direction with short aliases, notification kind and table
 * storing mode. Two flag sets record where a type is referenced and which data formats apply.
 * Validation levels carry localized captions.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EF;


namespace Dalritor.Core.DataStruct
{
    public enum SortDirection
    {
        Ascending,
        Descending,
        // The names below are the ones the clients use for the members above.
        Asc = Ascending,
        Desc = Descending
    }

    public enum NotificationKind
    {
        Common,
        Report
    }

    //Вид хранения объектов
    public enum StoringMode
    {
        WithoutTable,   //Объектная таблица отсутствует
        CommonTable,  //Объекты описанные в реных этого класса не наследуются и имеют свою таблицу.
        BaseTable //Объекты наследуются
    }

    /// <summary>
    /// Flags combine bitwise, e.g. Reference | Array is 0x3. No member uses 0x800; the bits go from
    /// ReadOnly 0x400 to Validation 0x1000.
    /// </summary>
    [System.Flags]
    public enum TypeReferenceSite
    {
        None = 0,
        Reference = 0x1,
        Array = 0x2,
        Pattern = 0x4,
        Expression = 0x8,
        Filter = 0x10,
        Display = 0x20,
        AggregationExpression = 0x40,
        Mandatory = 0x80,
        ContainerType = 0x100,
        ResultType = 0x200,
        ReadOnly = 0x400,
        Validation = 0x1000,
        EntitySort = 0x2000,
        ClusteredIndex = 0x4000,
        Index = 0x00010000,
        IndexFilter = 0x00020000,
        ReferenceChildTypes = 0x00040000,
    }

    public enum ValidationResultLevel
    {
        [LocalizedDescription("Common_Information", false)]
        Info,
        [LocalizedDescription("Warning", false)]
        Warning,
        [LocalizedDescription("Common_Error", false)]
        Error,
        /// <summary>
        /// Critical shares the Common_Error caption with Error, so both show the same text while
        /// staying distinct values.
        /// </summary>
        [LocalizedDescription("Common_Error", false)]
        Critical
    }

    /// <summary>
    /// Each single format is one bit, so sets of formats can be stored in one value.
    /// </summary>
    [System.Flags]
    [System.ComponentModel.TypeConverter(typeof(Common.Converters.LocalEnumConverter<DataFormatType>))]
    public enum DataFormatType
    {
        [LocalizedDescription("Import_Text", true)]
        Text = 1,
        [LocalizedDescription("Import_XLS", true)]
        Xls = 2,
        [LocalizedDescription("Import_XML", true)]
        Xml = 4,
        [LocalizedDescription("Import_XMLFrom1S77", true)]
        XmlFrom1S77 = 8,
        [LocalizedDescription("Import_SQL", true)]
        Sql = 16,
        /// <summary>
        /// Import is 1|2|4|8|16 = 31, all five formats; Export is 1|2|4 = 7, leaving out
        /// XmlFrom1S77 and Sql.
        /// </summary>
        Import = Text | Xls | Xml | XmlFrom1S77 | Sql,
        Export = Text | Xls | Xml
    }
}

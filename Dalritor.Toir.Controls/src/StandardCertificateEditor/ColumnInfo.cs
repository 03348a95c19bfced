using System;
using System.Collections.Generic;
using DevExpress.Data;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Представляет колонку DevExpress из справочника
    /// </summary>
    public class ColumnInfo : IDataColumnInfo
    {
        /// <summary>
        /// Столбцы
        /// </summary>
        public List<IDataColumnInfo> Columns => _columns;

        /// <summary>
        /// Столбцы
        /// </summary>
        private readonly List<IDataColumnInfo> _columns = new List<IDataColumnInfo>();

        /// <summary>
        /// Конструктор для инициализации колонки
        /// </summary>
        public ColumnInfo()
        {
        }

        /// <summary>
        /// Конструктор для инициализации колонки
        /// </summary>
        /// <param name="caption">Заголовок</param>
        /// <param name="fieldName">Имя связанного свойства</param>
        /// <param name="name">Имя колонки</param>
        /// <param name="fieldType">Тип</param>
        public ColumnInfo(string caption, string fieldName, string name, Type fieldType)
        {
            // Properties have private setters, so a column's caption, field name, name and type
            // are fixed once constructed. The parameterless constructor leaves all four null and
            // is meant for a root whose Columns list holds the children.
            Caption = caption;
            FieldName = fieldName;
            Name = name;
            FieldType = fieldType;
        }

        /// <inheritdoc />
        public string UnboundExpression => "";

        /// <inheritdoc />
        public string Caption { get; private set; }

        /// <inheritdoc />
        public string FieldName { get; private set; }

        /// <inheritdoc />
        public string Name { get; private set; }

        /// <inheritdoc />
        public Type FieldType { get; private set; }

        /// <inheritdoc />
        public DataControllerBase Controller => null;
    }
}

// Stand-in for DevExpress.Data.IDataColumnInfo (DevExpress 17.2, not served here):
// a column (and its child columns) offered to the expression editor.
using System;
using System.Collections.Generic;

namespace DevExpress.Data
{
    public interface IDataColumnInfo
    {
        string Caption { get; }

        List<IDataColumnInfo> Columns { get; }

        DataControllerBase Controller { get; }

        string FieldName { get; }

        Type FieldType { get; }

        string Name { get; }

        string UnboundExpression { get; }
    }
}

/*
 * Declares three internal enums: a flags set of column value kinds with combined masks, and two
 * plain option lists named for duplicate handling and array import actions.
 */
using System;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Microsoft.Win32;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Expressions;
using Dalritor.Wpf.Controls.ImportExport.Import;
using Dalritor.Wpf.Controls.Tree;

namespace Dalritor.Wpf.Controls.ImportExport.Import
{
    [Flags]
    internal enum ColumnType
    {
        String = 1,
        Integer = 2,
        Double = 4,
        Boolean = 8,
        Date = 16,
        ToString = String + Integer + Double + Boolean + Date,
        ToInteger = Integer,
        ToDouble = Integer + Double,
        ToBoolean = Boolean,
        ToDate = Date,
        ToEntity = String + Integer + Double + Boolean + Date,
    }

    internal enum DuplicateActionType
    {
        Warning,
        Add,
        Ignore,
        Update,
        UpdateExistingEntitiesOnly,
    }

    internal enum FuzzyArrayImportActionType
    {
        Append,
        ClearAndAppend,
    }
}

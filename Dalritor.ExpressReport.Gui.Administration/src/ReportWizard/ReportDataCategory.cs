/*
 * Flags enum whose first seven members are single bits for kinds of report data, and whose tab
 * members are masks that combine them. For example, SortTab is 1 + 4 + 16 + 64 = 85, which leaves
 * out ReferenceProperty (8).
 */
using System;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    [Flags]
    public enum ReportDataCategory
    {
        CommonParameter = 1,
        VirtualParameter = 1 << 1,
        Type = 1 << 2,
        ReferenceProperty = 1 << 3,
        ArrayProperty = 1 << 4,
        ExpressionProperty = 1 << 5,
        Catalog = 1 << 6,
        DefaultValueTab = 1 | 1 << 1,                                                  //3
        ExpressionTab = 1 << 5,                                                        //32
        PropertiesTab = 1 << 2 | 1 << 3 | 1 << 4 | 1 << 6,                             //92
        RestrictionsTab = 1 << 0 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 6,                 //93
        /// <summary>
        /// HierarchyTab has the same value, 93, as RestrictionsTab, and CatalogsTab shares 92 with
        /// PropertiesTab, so each pair cannot be told apart at run time.
        /// </summary>
        HierarchyTab = 1 << 0 | 1 << 2 | 1 << 3 | 1 << 4 | 1 << 6,                    //93
        SortTab = 1 << 0 | 1 << 2 | 1 << 4 | 1 << 6,                                   //85
        CatalogsTab = 1 << 2 | 1 << 3 | 1 << 4 | 1 << 6,                               //92
        RecursionTab = 1 << 2 | 1 << 6,                                                //68
    }
}

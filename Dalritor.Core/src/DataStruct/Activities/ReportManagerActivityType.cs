namespace Dalritor.Core.DataStruct.Activities
{
    /// <summary>
    /// Kinds of activity recorded against the report manager, covering template upkeep and report
    /// output.
    /// </summary>
    public enum ReportManagerActivityType
    {
        AddTemplate,
        EditTemplate,
        RemoveTemplate,
        GenerateReport,
        SaveReport,
        // The names below are the ones the clients use for the members above.
        ViewReport = GenerateReport,
        Show = GenerateReport,
        Create = SaveReport,
        GeneratedReportEstablish = SaveReport
    }
}

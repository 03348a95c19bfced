/*
 * Loads one tree of parts, or every part at once, together with resource limits, counters,
 * accumulated totals and the latest finished repair, and turns the result into a
 * DeliverCertificateData cache. Each public load method builds a parameter list, formats one of
 * three static SQL batch templates with a fresh GUID that names the temp index, and runs the batch
 * through ISqlAdapter.ExecuteQueryToDataSet. The batch fills #ParentsMap and @Details first and
 * then returns six result sets, which GetPlacementResourcesCountersFromDataSet passes to the Fill
 * helpers in a fixed order. Those helpers share the GetOrCreate lookups inside one
 * DeliverCertificateData, so later steps reuse objects made by earlier ones. The load method then
 * picks the root placement, or all parentless placements, from that cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Interfaces;
using Dalritor.Toir.Interfaces.DeliverCertificate;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;
using Dalritor.Toir.Interfaces.Manager;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb
{
    /// <summary>
    /// Besides the injected adapter and the warnings list, an instance keeps no state between
    /// calls. Every load builds a new DeliverCertificateData, so the results of two calls share no
    /// cached objects. The three query templates are static and are built once, when the type is
    /// initialized.
    /// </summary>
    public class DeliverCertificateLoadSmallRepository : IDeliverCertificateLoadRepository
    {
        /// <summary>
        /// Handed out through Warnings and emptied by ClearWarnings. The instance holds this state
        /// across calls.
        /// </summary>
        private readonly List<string> _warnings = new List<string>();

        /// <summary>
        /// Set once by the constructor. Each load method uses it for exactly one
        /// ExecuteQueryToDataSet call, and the whole multi-statement batch goes through that single
        /// call, including the temp table, the table variable and all six SELECTs.
        /// </summary>
        private readonly ISqlAdapter _sqlAdapter;

        #region queries

        /// <summary>
        /// Line of dashes placed between batches of statements. It is only an SQL comment, so it
        /// splits nothing during execution.
        /// </summary>
        public const string SUBQUERY_DELIMETER = "\r\n-------------------\r\n";

        /// <summary>
        /// A session temp table is used so the map can carry a clustered index for the recursive
        /// join on Parent_UID.
        /// </summary>
        public const string CREATE_TABLE_PARENTS_MAP_SUBQUERY = @"
CREATE TABLE #ParentsMap (
    [UID] uniqueidentifier,
    [Parent_UID] uniqueidentifier,
    [Placement_UID] uniqueidentifier,
    [InstallDate] datetime2
);
";

        /// <summary>
        /// The index is unique on (Parent_UID, UID), so two map rows with the same parent and part
        /// make the INSERT fail. ROW_NUMBER = 1 in the fill step keeps only one row per part.
        /// </summary>
        public const string CREATE_INDEX_ON_PARENTS_MAP_SUBQUERY_TEMPLATE = @"
CREATE UNIQUE CLUSTERED INDEX IDX_ParentsMap_{0}
ON #ParentsMap (
    [Parent_UID], 
    [UID]
);
";

        /// <summary>
        /// For each moved part, this keeps only its most recent move. ROW_NUMBER is ordered by move
        /// date descending, so if a part moved on the 1st and the 10th, the row from the 10th is
        /// kept. Two moves on the same date tie, and which one wins is not fixed.
        /// </summary>
        private const string FILL_PARENTS_MAP_SUBQUERY_START = @"
INSERT INTO #ParentsMap
SELECT [Objekt_peremescheniya], 
       [Mesto_ustanovki], 
       [Mesto_v_sostave], 
       [Data_peremescheniya] 
FROM (SELECT [Objekt_peremescheniya],
             [Mesto_ustanovki],
             [Mesto_v_sostave],
             [Data_peremescheniya],
             ROW_NUMBER() OVER(PARTITION BY [Objekt_peremescheniya] 
                               ORDER BY [Data_peremescheniya] DESC) AS ROW_NUMBER
      FROM [model].[Istoriya_peremescheniya_AiKI]";

        private const string FILL_PARENTS_MAP_SUBQUERY_WHERE_CLAUSE = @"
      WHERE [Data_peremescheniya] <= @StructureDate";

        private const string FILL_PARENTS_MAP_SUBQUERY_END = @"
     ) AS mh
WHERE ROW_NUMBER = 1;
";

        /// <summary>
        /// Holds the same statement as START, WHERE clause and END joined together. The templates
        /// in this class assemble the dated fill from those three pieces instead of using this
        /// constant.
        /// </summary>
        public const string FILL_PARENTS_MAP_ON_DATE_SUBQUERY = @"
INSERT INTO #ParentsMap
SELECT [Objekt_peremescheniya], 
       [Mesto_ustanovki], 
       [Mesto_v_sostave], 
       [Data_peremescheniya] 
FROM (SELECT [Objekt_peremescheniya],
             [Mesto_ustanovki],
             [Mesto_v_sostave],
             [Data_peremescheniya],
             ROW_NUMBER() OVER(PARTITION BY [Objekt_peremescheniya] 
                               ORDER BY [Data_peremescheniya] DESC) AS ROW_NUMBER
      FROM [model].[Istoriya_peremescheniya_AiKI]
      WHERE [Data_peremescheniya] <= @StructureDate
     ) AS mh
WHERE ROW_NUMBER = 1;
";

        public const string FILL_PARENTS_MAP_SUBQUERY = @"
INSERT INTO #ParentsMap
SELECT [Objekt_peremescheniya], 
       [Mesto_ustanovki], 
       [Mesto_v_sostave], 
       [Data_peremescheniya] 
FROM (SELECT [Objekt_peremescheniya],
             [Mesto_ustanovki],
             [Mesto_v_sostave],
             [Data_peremescheniya],
             ROW_NUMBER() OVER(PARTITION BY [Objekt_peremescheniya] 
                               ORDER BY [Data_peremescheniya] DESC) AS ROW_NUMBER
      FROM [model].[Istoriya_peremescheniya_AiKI]
     ) AS mh
WHERE ROW_NUMBER = 1;
";
        /// <summary>
        /// The table variable holds the tree found by each template. Every later SELECT joins to
        /// it, so it must be declared in the same batch as those SELECTs.
        /// </summary>
        public const string DECLARE_DETAILS_TABLE_SUBQUERY = @"
DECLARE @Details TABLE (
    [UID] uniqueidentifier,
    [Parent_UID] uniqueidentifier,
    [Placement_UID] uniqueidentifier,
    [Standard_UID] uniqueidentifier,
    [InstallDate] datetime2
);
";

        private static readonly string _getStructureAtDateQueryTemplate
            = CREATE_TABLE_PARENTS_MAP_SUBQUERY
              + string.Format(CREATE_INDEX_ON_PARENTS_MAP_SUBQUERY_TEMPLATE, "{0}")

              + FILL_PARENTS_MAP_SUBQUERY_START
              + FILL_PARENTS_MAP_SUBQUERY_WHERE_CLAUSE
              + FILL_PARENTS_MAP_SUBQUERY_END

              + SUBQUERY_DELIMETER

              + DECLARE_DETAILS_TABLE_SUBQUERY

              + SUBQUERY_DELIMETER

              + @"
with Details([UID], [Parent_UID], [Placement_UID], [Standard_UID], [InstallDate])
as
(
    select 
        [UID],
        cast (NULL as uniqueidentifier) as [Parent_UID],
        cast (NULL as uniqueidentifier) as [Placement_UID],
        [Tipovoj_objekt_remonta] as [Standard_UID],
        cast (NULL as datetime2) as [InstallDate]
    from [model].[Bazovij_element_sostava_objekta_TOiR]
    where [UID] = @RootUID

    UNION ALL

    select 
        [UID],
        cast (NULL as uniqueidentifier) as [Parent_UID],
        cast (NULL as uniqueidentifier) as [Placement_UID],
        [Tipovoj_objekt_remonta] as [Standard_UID],
        cast (NULL as datetime2) as [InstallDate]
    from [model].[VS]
    where [UID] = @RootUID

    UNION ALL

    select  
        child.[UID],
        map.[Parent_UID] as [Parent_UID],
        map.[Placement_UID] as [Placement_UID],
        child.[Tipovoj_objekt_remonta] as [Standard_UID],
        map.[InstallDate] as [InstallDate]
    from Details parent
         join #ParentsMap map 
         on map.[Parent_UID] = parent.[UID]
         join [model].[Bazovij_element_sostava_objekta_TOiR] child 
         on child.[UID] = map.[UID]
)
insert into @Details select * from Details;
"

              + @"
-------------
-- 0 Детали

select
    d.[UID],
    rd.[Name],
    d.[Parent_UID],
    d.[Placement_UID],
    rd.[Tipovoj_objekt_remonta] as [Standard_UID],
    rd.[Kolichestvo_provedennih_KR] as [RepairNumber],
    d.[InstallDate] as [InstallDate],
    rd.[Data_nachala_ekspluatacii] as [ServiceStartDate],
    rd.[Data_vipuska] as [ProductionDate],
    rd.[Data_krajnego_remonta] as [LastRepairDate],
    rd.[Data_nachala_garantii] as [GuaranteeStartDate],
    std.[Name] as [Standard_Name]
from @Details d
     inner join [model].[vBazovij_objekt_TOiR] rd on d.[UID] = rd.[UID]
     left outer join [model].[vBazovij_tipovoj_objekt_TOiR] std on std.[UID] = d.[Standard_UID]
"

              + @"
------------
-- 1 Реальные ресурсы

select
  tt.[Detail_UID],
  tt.[StandardDetail_UID],
  tt.[Resource_UID],
  tt.[Resource_ResourceKind],
  tt.[Resource_Value],
  tt.[Resource_DateFrom],
  tt.[Resource_DateTo],
  tt.[Resource_ResourceAction],
  tt.[Resource_DocumentId],
  tt.[CounterClass_UID],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
  cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
from (
select
  d.[UID] as [Detail_UID],
  cast (NULL as uniqueidentifier) as [StandardDetail_UID],
  res.[UID] as [Resource_UID],
  res.[Vid] as [Resource_ResourceKind],
  res.[Znachenie] as [Resource_Value],
  res.[Data_s] as [Resource_DateFrom],
  res.[Data_po] as [Resource_DateTo],
  res.[Otmena_Prodlenie_Process] as [Resource_ResourceAction],
  res.[Dokument_Osnovanie] as [Resource_DocumentId],
  res.[Spravochnik_schetchikov] as [CounterClass_UID],
  ROW_NUMBER() over (partition by res.[Vid], res.[Realjnij_AiKI], res.[Spravochnik_schetchikov] order by res.[Data_s] desc) as rn
from @Details d
inner join [model].[Resurs] res on d.[UID] = res.[Realjnij_AiKI]
  where res.[Data_s] <= @ResourcesDate and (res.[Data_po] IS NULL or res.[Data_po] > @ResourcesDate)
) tt
inner join [model].[vSpravochnik_vidov_schetchikov] cc on tt.[CounterClass_UID] = cc.[UID]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]
where tt.rn = 1;

---------------
-- 2 Типовые ресурсы

select
  tt.[Detail_UID],
  tt.[StandardDetail_UID],
  tt.[Resource_UID],
  tt.[Resource_ResourceKind],
  tt.[Resource_Value],
  tt.[Resource_DateFrom],
  tt.[Resource_DateTo],
  tt.[Resource_ResourceAction],
  tt.[Resource_DocumentId],
  tt.[CounterClass_UID],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
  cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
from (
select
  cast (NULL as uniqueidentifier) as [Detail_UID],
  d.[Standard_UID] as [StandardDetail_UID],
  res.[UID] as [Resource_UID],
  res.[Vid] as [Resource_ResourceKind],
  res.[Znachenie] as [Resource_Value],
  res.[Data_s] as [Resource_DateFrom],
  res.[Data_po] as [Resource_DateTo],
  res.[Otmena_Prodlenie_Process] as [Resource_ResourceAction],
  res.[Dokument_Osnovanie] as [Resource_DocumentId],
  res.[Spravochnik_schetchikov] as [CounterClass_UID],
  ROW_NUMBER() over (partition by res.[Vid], res.[Tipovoj_AiKI], res.[Spravochnik_schetchikov] order by res.[Data_s] desc) as rn
from @Details d
inner join [model].[Resurs] res on d.[Standard_UID] = res.[Tipovoj_AiKI]
  where res.[Data_s] <= @ResourcesDate
) tt
inner join [model].[vSpravochnik_vidov_schetchikov] cc on tt.[CounterClass_UID] = cc.[UID]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]
where tt.rn = 1;

---------------
-- 3 Справочник видов счётчиков

select
  d.[Standard_UID] as [StandardDetail_UID],
  c.[UID] as [Counter_UID],
  c.[Individualjnij_Ot_roditelya] as [Counter_Inheritance],
  c.[Uchitivatj_PPR] as [Counter_CountPpr],
  c.[Uchitivatj_SNE] as [Counter_CountSne],
  c.[Uchitivatj_garantiyu] as [Counter_CountGuarantee],
  c.[Name] as [Counter_Name],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
  cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
from @Details d
inner join [model].[vSchetchik] c on c.[Tipovoj_AiKI] = d.[Standard_UID]
inner join [model].[vSpravochnik_vidov_schetchikov] cc on c.[Spravochnik_schetchikov] = cc.[UID]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]
where d.[Standard_UID] is not null;

--------------
-- 4 Наработки

select
  ttt.[Detail_UID],
  ttt.[TotalValue_UID],
  ttt.[TotalValue_Date],
  ttt.[TotalValue_Counter],
  ttt.[TotalValue_TotalSne],
  ttt.[TotalValue_TotalPpr],
  ttt.[TotalValue_TotalGuarantee],
  c.[UID] as [Counter_UID],
  c.[Individualjnij_Ot_roditelya] as [Counter_Inheritance],
  c.[Uchitivatj_PPR] as [Counter_CountPpr],
  c.[Uchitivatj_SNE] as [Counter_CountSne],
  c.[Uchitivatj_garantiyu] as [Counter_CountGuarantee],
  c.[Name] as [Counter_Name],
  c.[Tipovoj_AiKI] as [StandardDetail_UID],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
  cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
from (
select
  tt.[Detail_UID],
  tt.[TotalValue_UID],
  tt.[TotalValue_Date],
  tt.[TotalValue_Counter],
  tt.[TotalValue_TotalSne],
  tt.[TotalValue_TotalPpr],
  tt.[TotalValue_TotalGuarantee],
  ROW_NUMBER() over (partition by tt.[TotalValue_Counter], tt.[Detail_UID] order by tt.[TotalValue_Date] desc) as rn
from (
select
  d.[UID] as [Detail_UID],
  nar.[UID] as [TotalValue_UID],
  nar.[data] as [TotalValue_Date],
  nar.[Schetchik] as [TotalValue_Counter],
  nar.[Narabotka_SNE] as [TotalValue_TotalSne],
  nar.[Narabotka_PPR] as [TotalValue_TotalPpr],
  nar.[Narabotka_Garantiya] as [TotalValue_TotalGuarantee]
  from @Details d
inner join [model].[Dannie_istoricheskie] (nolock) nar on nar.[Realjnij_AiKI] = d.[UID]
  where nar.[Data] <= @TotalValuesDate

UNION ALL

select
  d.[UID] as [Detail_UID],
  nar.[UID] as [TotalValue_UID],
  nar.[data] as [TotalValue_Date],
  nar.[Schetchik] as [TotalValue_Counter],
  nar.[Narabotka_SNE] as [TotalValue_TotalSne],
  nar.[Narabotka_PPR] as [TotalValue_TotalPpr],
  nar.[Narabotka_Garantiya] as [TotalValue_TotalGuarantee]
  from @Details d
inner join [model].[Dannie_ruchnie] (nolock) nar on nar.[Realjnij_AiKI] = d.[UID]
  where nar.[Data] <= @TotalValuesDate
) tt
) ttt
inner join [model].[vSchetchik] c on c.[UID] = ttt.[TotalValue_Counter]
inner join [model].[vSpravochnik_vidov_schetchikov] cc on cc.[UID] = c.[Spravochnik_schetchikov]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]
where ttt.rn = 1;

--------------------------
-- 5 Процессы

select
  Detail_UID,
  Process_UID,
  FinishDate
from (
select
  d.[UID] as [Detail_UID],
  p.[UID] as [Process_UID],
  p.Okonchanie_aktualjnoe as FinishDate,
  ROW_NUMBER() OVER (PARTITION BY p.Objekt_remonta ORDER BY p.FinishDate DESC) as rn
from @Details d
inner join model.vNabor_rabot p on p.Objekt_remonta = d.UID
inner join model.vTipovoj_nabor_rabot t on p.Tipovoj_nabor_rabot =  t.UID
inner join model.vKlassifikator_vidov_naborov_rabot k on t.Vid = k.UID
inner join model.vKlassifikator_klassov_naborov_rabot kk on k.Klass = kk.UID
where kk.Klass = '" + MagicStrings.ProcessTypeRepair + @"' and p.Staliya = '" + MagicStrings.ProcessFinished + @"' and p.Okonchanie_aktualjnoe <= @ProcessDate
) t
where t.rn = 1;
";

        private static readonly string _getAllCurrentStructuresQueryTemplate
            = CREATE_TABLE_PARENTS_MAP_SUBQUERY
              + string.Format(CREATE_INDEX_ON_PARENTS_MAP_SUBQUERY_TEMPLATE, "{0}")
              + FILL_PARENTS_MAP_SUBQUERY

              + SUBQUERY_DELIMETER

              +
              DECLARE_DETAILS_TABLE_SUBQUERY

              + SUBQUERY_DELIMETER

              + @"
insert into @Details select
  detail.[UID],
  map.[Parent_UID] as [Parent_UID],
  map.[Placement_UID] as [Placement_UID],
  detail.[Tipovoj_objekt_remonta] as [Standard_UID],
  map.[InstallDate] as [InstallDate]
from [model].[Bazovij_element_sostava_objekta_TOiR] detail
left outer join #ParentsMap map on map.[UID] = detail.[UID];

insert into @Details select
  detail.[UID],
  map.[Parent_UID] as [Parent_UID],
  map.[Placement_UID] as [Placement_UID],
  detail.[Tipovoj_objekt_remonta] as [Standard_UID],
  map.[InstallDate] as [InstallDate]
from [model].[VS] detail
left outer join #ParentsMap map on map.[UID] = detail.[UID];
"

              + @"
-------------
-- 0 Детали

select
    d.[UID],
    rd.[Name],
    d.[Parent_UID],
    d.[Placement_UID],
    rd.[Tipovoj_objekt_remonta] as [Standard_UID],
    rd.[Kolichestvo_provedennih_KR] as [RepairNumber],
    d.[InstallDate] as [InstallDate],
    rd.[Data_nachala_ekspluatacii] as [ServiceStartDate],
    rd.[Data_vipuska] as [ProductionDate],
    rd.[Data_krajnego_remonta] as [LastRepairDate],
    rd.[Data_nachala_garantii] as [GuaranteeStartDate],
    std.[Name] as [Standard_Name]
from @Details d
     inner join [model].[vBazovij_objekt_TOiR] rd on d.[UID] = rd.[UID]
     left outer join [model].[vBazovij_tipovoj_objekt_TOiR] std on std.[UID] = d.[Standard_UID]
"

              + @"
------------
-- 1 Реальные ресурсы

select
  tt.[Detail_UID],
  tt.[StandardDetail_UID],
  tt.[Resource_UID],
  tt.[Resource_ResourceKind],
  tt.[Resource_Value],
  tt.[Resource_DateFrom],
  tt.[Resource_DateTo],
  tt.[Resource_ResourceAction],
  tt.[Resource_DocumentId],
  tt.[CounterClass_UID],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
    cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
from (
select
  d.[UID] as [Detail_UID],
  cast (NULL as uniqueidentifier) as [StandardDetail_UID],
  res.[UID] as [Resource_UID],
  res.[Vid] as [Resource_ResourceKind],
  res.[Znachenie] as [Resource_Value],
  res.[Data_s] as [Resource_DateFrom],
  res.[Data_po] as [Resource_DateTo],
  res.[Otmena_Prodlenie_Process] as [Resource_ResourceAction],
  res.[Dokument_Osnovanie] as [Resource_DocumentId],
  res.[Spravochnik_schetchikov] as [CounterClass_UID],
  ROW_NUMBER() over (partition by res.[Vid], res.[Realjnij_AiKI], res.[Spravochnik_schetchikov] order by res.[Data_s] desc) as rn
from @Details d
inner join [model].[Resurs] res on d.[UID] = res.[Realjnij_AiKI]
  where res.[Data_s] <= @ResourcesDate
) tt
inner join [model].[vSpravochnik_vidov_schetchikov] cc on tt.[CounterClass_UID] = cc.[UID]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]
where tt.rn = 1;

---------------
-- 2 Типовые ресурсы

select
  tt.[Detail_UID],
  tt.[StandardDetail_UID],
  tt.[Resource_UID],
  tt.[Resource_ResourceKind],
  tt.[Resource_Value],
  tt.[Resource_DateFrom],
  tt.[Resource_DateTo],
  tt.[Resource_ResourceAction],
  tt.[Resource_DocumentId],
  tt.[CounterClass_UID],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
  cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
  from (
select
  cast (NULL as uniqueidentifier) as [Detail_UID],
  d.[Standard_UID] as [StandardDetail_UID],
  res.[UID] as [Resource_UID],
  res.[Vid] as [Resource_ResourceKind],
  res.[Znachenie] as [Resource_Value],
  res.[Data_s] as [Resource_DateFrom],
  res.[Data_po] as [Resource_DateTo],
  res.[Otmena_Prodlenie_Process] as [Resource_ResourceAction],
  res.[Dokument_Osnovanie] as [Resource_DocumentId],
  res.[Spravochnik_schetchikov] as [CounterClass_UID],
  ROW_NUMBER() over (partition by res.[Vid], res.[Tipovoj_AiKI], res.[Spravochnik_schetchikov] order by res.[Data_s] desc) as rn
from @Details d
inner join [model].[Resurs] res on d.[Standard_UID] = res.[Tipovoj_AiKI]
  where res.[Data_s] <= @ResourcesDate
) tt
inner join [model].[vSpravochnik_vidov_schetchikov] cc on tt.[CounterClass_UID] = cc.[UID]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]
where tt.rn = 1;

---------------
-- 3 Справочник видов счётчиков

select
  d.[Standard_UID] as [StandardDetail_UID],
  c.[UID] as [Counter_UID],
  c.[Individualjnij_Ot_roditelya] as [Counter_Inheritance],
  c.[Uchitivatj_PPR] as [Counter_CountPpr],
  c.[Uchitivatj_SNE] as [Counter_CountSne],
  c.[Uchitivatj_garantiyu] as [Counter_CountGuarantee],
  c.[Name] as [Counter_Name],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
  cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
from @Details d
inner join [model].[vSchetchik] c on c.[Tipovoj_AiKI] = d.[Standard_UID]
inner join [model].[vSpravochnik_vidov_schetchikov] cc on c.[Spravochnik_schetchikov] = cc.[UID]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]
where d.[Standard_UID] is not null;

--------------
-- 4 Наработки

select
  ttt.[Detail_UID],
  ttt.[TotalValue_UID],
  ttt.[TotalValue_Date],
  ttt.[TotalValue_Counter],
  ttt.[TotalValue_TotalSne],
  ttt.[TotalValue_TotalPpr],
  ttt.[TotalValue_TotalGuarantee],
  c.[UID] as [Counter_UID],
  c.[Individualjnij_Ot_roditelya] as [Counter_Inheritance],
  c.[Uchitivatj_PPR] as [Counter_CountPpr],
  c.[Uchitivatj_SNE] as [Counter_CountSne],
  c.[Uchitivatj_garantiyu] as [Counter_CountGuarantee],
  c.[Name] as [Counter_Name],
  c.[Tipovoj_AiKI] as [StandardDetail_UID],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
  cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
from (
select
  tt.[Detail_UID],
  tt.[TotalValue_UID],
  tt.[TotalValue_Date],
  tt.[TotalValue_Counter],
  tt.[TotalValue_TotalSne],
  tt.[TotalValue_TotalPpr],
  tt.[TotalValue_TotalGuarantee],
  ROW_NUMBER() over (partition by tt.[TotalValue_Counter], tt.[Detail_UID] order by tt.[TotalValue_Date] desc) as rn
from (
select
  d.[UID] as [Detail_UID],
  nar.[UID] as [TotalValue_UID],
  nar.[data] as [TotalValue_Date],
  nar.[Schetchik] as [TotalValue_Counter],
  nar.[Narabotka_SNE] as [TotalValue_TotalSne],
  nar.[Narabotka_PPR] as [TotalValue_TotalPpr],
  nar.[Narabotka_Garantiya] as [TotalValue_TotalGuarantee]
  from @Details d
inner join [model].[Dannie_istoricheskie] nar on nar.[Realjnij_AiKI] = d.[UID]
  where nar.[Data] <= @TotalValuesDate

UNION ALL

select
  d.[UID] as [Detail_UID],
  nar.[UID] as [TotalValue_UID],
  nar.[data] as [TotalValue_Date],
  nar.[Schetchik] as [TotalValue_Counter],
  nar.[Narabotka_SNE] as [TotalValue_TotalSne],
  nar.[Narabotka_PPR] as [TotalValue_TotalPpr],
  nar.[Narabotka_Garantiya] as [TotalValue_TotalGuarantee]
  from @Details d
inner join [model].[Dannie_ruchnie] nar on nar.[Realjnij_AiKI] = d.[UID]
  where nar.[Data] <= @TotalValuesDate
) tt
) ttt
inner join [model].[vSchetchik] c on c.[UID] = ttt.[TotalValue_Counter]
inner join [model].[vSpravochnik_vidov_schetchikov] cc on cc.[UID] = c.[Spravochnik_schetchikov]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]
where ttt.rn = 1;

--------------------------
-- 5 Процессы

select
  Detail_UID,
  Process_UID,
  FinishDate
from (
select
  d.[UID] as [Detail_UID],
  p.[UID] as [Process_UID],
  p.Okonchanie_aktualjnoe as FinishDate,
  ROW_NUMBER() OVER (PARTITION BY p.Objekt_remonta ORDER BY p.FinishDate DESC) as rn
from @Details d
inner join model.vNabor_rabot p on p.Objekt_remonta = d.UID
inner join model.vTipovoj_nabor_rabot t on p.Tipovoj_nabor_rabot =  t.UID
inner join model.vKlassifikator_vidov_naborov_rabot k on t.Vid = k.UID
inner join model.vKlassifikator_klassov_naborov_rabot kk on k.Klass = kk.UID
where kk.Klass = '" + MagicStrings.ProcessTypeRepair + @"' and p.Staliya = '" + MagicStrings.ProcessFinished + @"' and p.Okonchanie_aktualjnoe <= @ProcessDate
) t
where t.rn = 1;
";
        
        private static readonly string _getStructureAtDateWithActualResourcesAndTotalsQueryTemplate
            = CREATE_TABLE_PARENTS_MAP_SUBQUERY
              + string.Format(CREATE_INDEX_ON_PARENTS_MAP_SUBQUERY_TEMPLATE, "{0}")

              + FILL_PARENTS_MAP_SUBQUERY_START
              + FILL_PARENTS_MAP_SUBQUERY_WHERE_CLAUSE
              + FILL_PARENTS_MAP_SUBQUERY_END

              + SUBQUERY_DELIMETER

              + DECLARE_DETAILS_TABLE_SUBQUERY

              + SUBQUERY_DELIMETER

              + @"
with Details([UID], [Parent_UID], [Placement_UID], [Standard_UID], [InstallDate])
as
(
    select
        [UID],
        cast (NULL as uniqueidentifier) as [Parent_UID],
        cast (NULL as uniqueidentifier) as [Placement_UID],
        [Tipovoj_objekt_remonta] as [Standard_UID],
        cast (NULL as datetime2) as [InstallDate]
    from [model].[VS]
    where [UID] = @RootUID

    UNION ALL

    select
        [UID],
        cast (NULL as uniqueidentifier) as [Parent_UID],
        cast (NULL as uniqueidentifier) as [Placement_UID],
        [Tipovoj_objekt_remonta] as [Standard_UID],
        cast (NULL as datetime2) as [InstallDate]
    from [model].[Bazovij_element_sostava_objekta_TOiR]
    where [UID] = @RootUID

    UNION ALL

    select
        child.[UID],
        map.[Parent_UID] as [Parent_UID],
        map.[Placement_UID] as [Placement_UID],
        child.[Tipovoj_objekt_remonta] as [Standard_UID],
        map.[InstallDate] as [InstallDate]
    from Details parent
         join #ParentsMap map on map.[Parent_UID] = parent.[UID]
         join [model].[Bazovij_element_sostava_objekta_TOiR] child on child.[UID] = map.[UID]
)
insert into @Details select * from Details;
"

              + @"
-------------
-- 0 Детали

select
  d.[UID],
  rd.[Name],
  d.[Parent_UID],
  d.[Placement_UID],
  rd.[Tipovoj_objekt_remonta] as [Standard_UID],
  rd.[Kolichestvo_provedennih_KR] as [RepairNumber],
  d.[InstallDate] as [InstallDate],
  rd.[Data_nachala_ekspluatacii] as [ServiceStartDate],
  rd.[Data_vipuska] as [ProductionDate],
  rd.[Data_krajnego_remonta] as [LastRepairDate],
  rd.[Data_nachala_garantii] as [GuaranteeStartDate],
  std.[Name] as [Standard_Name]
from @Details d
  inner join [model].[vBazovij_objekt_TOiR] rd on d.[UID] = rd.[UID]
  left outer join [model].[vBazovij_tipovoj_objekt_TOiR] std on std.[UID] = d.[Standard_UID]
"

              + @"
------------
-- 1 Реальные ресурсы

select
  tt.[Detail_UID],
  tt.[StandardDetail_UID],
  tt.[Resource_UID],
  tt.[Resource_ResourceKind],
  tt.[Resource_Value],
  tt.[Resource_DateFrom],
  tt.[Resource_DateTo],
  tt.[Resource_ResourceAction],
  tt.[Resource_DocumentId],
  tt.[CounterClass_UID],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
  cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
from (
select
  d.[UID] as [Detail_UID],
  cast (NULL as uniqueidentifier) as [StandardDetail_UID],
  res.[UID] as [Resource_UID],
  res.[Vid] as [Resource_ResourceKind],
  res.[Znachenie] as [Resource_Value],
  res.[Data_s] as [Resource_DateFrom],
  res.[Data_po] as [Resource_DateTo],
  res.[Otmena_Prodlenie_Process] as [Resource_ResourceAction],
  res.[Dokument_Osnovanie] as [Resource_DocumentId],
  res.[Spravochnik_schetchikov] as [CounterClass_UID],
  ROW_NUMBER() over (partition by res.[Vid], res.[Realjnij_AiKI], res.[Spravochnik_schetchikov] order by res.[Data_s] desc) as rn
from @Details d
inner join [model].[Resurs] res  on d.[UID] = res.[Realjnij_AiKI]
  where res.[Data_s] <= @ResourcesDate
) tt
inner join [model].[vSpravochnik_vidov_schetchikov] cc on tt.[CounterClass_UID] = cc.[UID]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]
where tt.rn = 1;

---------------
-- 2 Типовые ресурсы

select
  tt.[Detail_UID],
  tt.[StandardDetail_UID],
  tt.[Resource_UID],
  tt.[Resource_ResourceKind],
  tt.[Resource_Value],
  tt.[Resource_DateFrom],
  tt.[Resource_DateTo],
  tt.[Resource_ResourceAction],
  tt.[Resource_DocumentId],
  tt.[CounterClass_UID],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
  cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
from (
select
  cast (NULL as uniqueidentifier) as [Detail_UID],
  d.[Standard_UID] as [StandardDetail_UID],
  res.[UID] as [Resource_UID],
  res.[Vid] as [Resource_ResourceKind],
  res.[Znachenie] as [Resource_Value],
  res.[Data_s] as [Resource_DateFrom],
  res.[Data_po] as [Resource_DateTo],
  res.[Otmena_Prodlenie_Process] as [Resource_ResourceAction],
  res.[Dokument_Osnovanie] as [Resource_DocumentId],
  res.[Spravochnik_schetchikov] as [CounterClass_UID],
  ROW_NUMBER() over (partition by res.[Vid], res.[Tipovoj_AiKI], res.[Spravochnik_schetchikov] order by res.[Data_s] desc) as rn
from @Details d
inner join [model].[Resurs] res on d.[Standard_UID] = res.[Tipovoj_AiKI]
  where res.[Data_s] <= @ResourcesDate
) tt
inner join [model].[vSpravochnik_vidov_schetchikov] cc on tt.[CounterClass_UID] = cc.[UID]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]
where tt.rn = 1;

---------------
-- 3 Справочник видов счётчиков

select
  d.[Standard_UID] as [StandardDetail_UID],
  c.[UID] as [Counter_UID],
  c.[Individualjnij_Ot_roditelya] as [Counter_Inheritance],
  c.[Uchitivatj_PPR] as [Counter_CountPpr],
  c.[Uchitivatj_SNE] as [Counter_CountSne],
  c.[Uchitivatj_garantiyu] as [Counter_CountGuarantee],
  c.[Name] as [Counter_Name],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
  cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
from @Details d
inner join [model].[vSchetchik] c on c.[Tipovoj_AiKI] = d.[Standard_UID]
inner join [model].[vSpravochnik_vidov_schetchikov] cc on c.[Spravochnik_schetchikov] = cc.[UID]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]
where d.[Standard_UID] is not null;

--------------
-- 4 Наработки

select
  d.[UID] as [Detail_UID],
  nar.[UID] as [TotalValue_UID],
  nar.[data] as [TotalValue_Date],
  nar.[Schetchik] as [TotalValue_Counter],
  nar.[Narabotka_SNE] as [TotalValue_TotalSne],
  nar.[Narabotka_PPR] as [TotalValue_TotalPpr],
  nar.[Narabotka_Garantiya] as [TotalValue_TotalGuarantee],
  c.[UID] as [Counter_UID],
  c.[Individualjnij_Ot_roditelya] as [Counter_Inheritance],
  c.[Uchitivatj_PPR] as [Counter_CountPpr],
  c.[Uchitivatj_SNE] as [Counter_CountSne],
  c.[Uchitivatj_garantiyu] as [Counter_CountGuarantee],
  c.[Name] as [Counter_Name],
  c.[Tipovoj_AiKI] as [StandardDetail_UID],
  cc.[UID] as [CounterClass_UID],
  ed.[Tip_dannih] as [CounterClass_ValueType],
  cc.[Name] as [CounterClass_Name],
  cc.[Name] as [CounterClass_Title],
  cc.[Kalendarnij] as [CounterClass_IsCalendar],
  cc.[Inkrement_Narabotka] as [CounterClass_CounterType],
  cc.[Tip_kalendarnogo_schetchika] as [CounterClass_CalendarCounterType]
from @Details d
inner join [model].[Dannie_aktualjnie] nar on nar.[Realjnij_AiKI] = d.[UID]
inner join [model].[vSchetchik] c on c.[UID] = nar.[Schetchik]
inner join [model].[vSpravochnik_vidov_schetchikov] cc on cc.[UID] = c.[Spravochnik_schetchikov]
inner join [model].[vEdinica_izmereniya_resursov] ed on cc.[Edinica_izmereniya] = ed.[UID]

--------------------------
-- 5 Процессы

select
  Detail_UID,
  Process_UID,
  FinishDate
from (
select
  d.[UID] as [Detail_UID],
  p.[UID] as [Process_UID],
  p.Okonchanie_aktualjnoe as FinishDate,
  ROW_NUMBER() OVER (PARTITION BY p.Objekt_remonta ORDER BY p.FinishDate DESC) as rn
from @Details d
inner join model.vNabor_rabot p on p.Objekt_remonta = d.UID
inner join model.vTipovoj_nabor_rabot t on p.Tipovoj_nabor_rabot =  t.UID
inner join model.vKlassifikator_vidov_naborov_rabot k on t.Vid = k.UID
inner join model.vKlassifikator_klassov_naborov_rabot kk on k.Klass = kk.UID
where kk.Klass = '" + MagicStrings.ProcessTypeRepair + @"' and p.Staliya = '" + MagicStrings.ProcessFinished + @"' and p.Okonchanie_aktualjnoe <= @ProcessDate
) t
where t.rn = 1;
";
        #endregion

        /// <summary>
        /// Takes the adapter that runs every batch. No null check is made here, so a null adapter
        /// fails only at the first load call, when ExecuteQueryToDataSet is invoked on it.
        /// </summary>
        public DeliverCertificateLoadSmallRepository(ISqlAdapter sqlAdapter)
        {
            _sqlAdapter = sqlAdapter;
        }

        /// <summary>
        /// Loads one tree at the given date. The same date is used for structure, resource limits,
        /// totals and the last repair. The returned placement is the root's placement, looked up by
        /// its GUID.
        /// </summary>
        public Tuple<IDeliverCertificateData, IDetailPlacement> GetStructureAtDate(IDetail detail, DateTime date)
        {
            // detail.Uid is read at once, so a null detail throws before any SQL runs. The GUID is
            // used twice: as the @RootUID parameter and afterwards as the key for picking the root
            // placement out of the cache.
            Guid detailGuid = UniqueIdentifierHelper.GetGuid(detail.Uid);

            // All four dates get the same value. Each key must match an @-name used in the
            // template, because the batch declares none of these variables itself.
            KeyValuePair<string, object>[] queryParams = 
                {
                    new KeyValuePair<string, object>("@RootUID", detailGuid),
                    new KeyValuePair<string, object>("@StructureDate", date),
                    new KeyValuePair<string, object>("@ResourcesDate", date),
                    new KeyValuePair<string, object>("@TotalValuesDate", date),
                    new KeyValuePair<string, object>("@ProcessDate", date)
                };

            // A new GUID for every call gives the clustered index on #ParentsMap its own name, in
            // "N" format: 32 hex digits with no hyphens, so it is valid inside an identifier.
            string query = string.Format(_getStructureAtDateQueryTemplate, Guid.NewGuid().ToString("N"));

            // The parameter pairs are projected lazily into SqlStoredProcedureParameter objects,
            // each wrapping its value in an SqlConstant. The DataSet holds one DataTable per
            // SELECT that returns rows, in batch order. The CREATE, INSERT and DECLARE statements
            // add no table, so block 0 becomes table 0.
            var dataSet = _sqlAdapter.ExecuteQueryToDataSet(
                query,
                queryParams.Select(p => new SqlStoredProcedureParameter(p.Key, new SqlConstant(p.Value))));

            // Both date arguments are the same here, because structure, resources, totals and the
            // last repair are all read at one point in time.
            DeliverCertificateData data = GetPlacementResourcesCountersFromDataSet(dataSet, date, date);

            // MaybeGet is used because the root row comes only from the two root tables. If the
            // GUID matches neither table, the placement may be absent.
            var result = data.HelperPlacements.MaybeGet(new UniqueIdentifierGuid(detailGuid));

            // Item1 is the whole cache, so callers can reach every part of the tree and its
            // resources, totals and repairs, not only the root placement returned as Item2.
            return new Tuple<IDeliverCertificateData, IDetailPlacement>(data, result);
        }

        public Tuple<IDeliverCertificateData, IEnumerable<IDetailPlacement>> GetAllStructuresActual(DateTime dateTimeHint)
        {
            // There is no @RootUID here, because this template has no single starting part and
            // none of its statements uses that name.
            KeyValuePair<string, object>[] queryParams =
                {
                    new KeyValuePair<string, object>("@StructureDate", dateTimeHint),
                    new KeyValuePair<string, object>("@ResourcesDate", dateTimeHint),
                    new KeyValuePair<string, object>("@TotalValuesDate", dateTimeHint),
                    new KeyValuePair<string, object>("@ProcessDate", dateTimeHint)
                };

            // The template has exactly one {0}, in the CREATE INDEX statement, so only the index
            // name changes from call to call.
            string query = string.Format(_getAllCurrentStructuresQueryTemplate, Guid.NewGuid().ToString("N"));

            var dataSet = _sqlAdapter.ExecuteQueryToDataSet(
                query,
                queryParams.Select(p => new SqlStoredProcedureParameter(p.Key, new SqlConstant(p.Value))));

            // Both dates are dateTimeHint. The result is a single cache holding every tree, keyed
            // by part UID.
            DeliverCertificateData data = GetPlacementResourcesCountersFromDataSet(dataSet, dateTimeHint, dateTimeHint);

            // The roots of all trees are the placements without a parent, that is, parts with no
            // row in #ParentsMap.
            var result = data.HelperPlacements.GetAll().Where(placement => placement.Parent == null);

            // Where is deferred, so the root filter runs each time Item2 is enumerated, over the
            // placements in Item1's cache as they are at that moment.
            return new Tuple<IDeliverCertificateData, IEnumerable<IDetailPlacement>>(data, result);
        }

        /// <summary>
        /// The structure is taken at structureDate, while resource limits, totals and the last
        /// repair are taken at totalValuesDate.
        /// </summary>
        public Tuple<IDeliverCertificateData, IDetailPlacement> GetStructureAtDateWithActualResourcesAndTotals(IDetail detail, DateTime structureDate, DateTime totalValuesDate)
        {
            // As in GetStructureAtDate, a null detail throws here, before the query is built.
            Guid detailGuid = UniqueIdentifierHelper.GetGuid(detail.Uid);

            // Only @StructureDate takes structureDate, and every other date is totalValuesDate.
            // Example: a structure date of 1 March and a totals date of 1 June give the tree as of
            // 1 March, with resource limits and the last finished repair as of 1 June.
            KeyValuePair<string, object>[] queryParams = 
                {
                    new KeyValuePair<string, object>("@RootUID", detailGuid),
                    new KeyValuePair<string, object>("@StructureDate", structureDate),
                    new KeyValuePair<string, object>("@ResourcesDate", totalValuesDate),
                    new KeyValuePair<string, object>("@TotalValuesDate", totalValuesDate),
                    new KeyValuePair<string, object>("@ProcessDate", totalValuesDate)
                };

            // This is the only caller of
            // _getStructureAtDateWithActualResourcesAndTotalsQueryTemplate.
            string query = string.Format(_getStructureAtDateWithActualResourcesAndTotalsQueryTemplate, Guid.NewGuid().ToString("N"));

            var dataSet = _sqlAdapter.ExecuteQueryToDataSet(
                query,
                queryParams.Select(p => new SqlStoredProcedureParameter(p.Key, new SqlConstant(p.Value))));

            // Both dates passed are totalValuesDate. structureDate is needed only inside the SQL,
            // where it limits #ParentsMap.
            DeliverCertificateData data = GetPlacementResourcesCountersFromDataSet(dataSet, totalValuesDate, totalValuesDate);

            // The lookup uses the root GUID as in GetStructureAtDate, so it comes back empty when
            // neither root table had a row for that UID.
            var result = data.HelperPlacements.MaybeGet(new UniqueIdentifierGuid(detailGuid));

            return new Tuple<IDeliverCertificateData, IDetailPlacement>(data, result);
        }

        /// <summary>
        /// The dates cross over here. Structure and totals use the first date, while resources and
        /// the last repair use the second. The arguments to
        /// GetPlacementResourcesCountersFromDataSet are swapped to match.
        /// </summary>
        public Tuple<IDeliverCertificateData, IDetailPlacement> GetStructureAtDateWithActualResources(IDetail detail, DateTime structureAndTotalValuesDate, DateTime resourceAndProcessDate)
        {
            Guid detailGuid = UniqueIdentifierHelper.GetGuid(detail.Uid);

            // Example: a structureAndTotalValuesDate of 1 March and a resourceAndProcessDate of 1
            // June give the tree and counter totals as of 1 March, and resource limits and the
            // last finished repair as of 1 June.
            KeyValuePair<string, object>[] queryParams = 
                {
                    new KeyValuePair<string, object>("@RootUID", detailGuid),
                    new KeyValuePair<string, object>("@StructureDate", structureAndTotalValuesDate),
                    new KeyValuePair<string, object>("@ResourcesDate", resourceAndProcessDate),
                    new KeyValuePair<string, object>("@TotalValuesDate", structureAndTotalValuesDate),
                    new KeyValuePair<string, object>("@ProcessDate", resourceAndProcessDate)
                };

            // This reuses the first template, whose block 4 filters totals by @TotalValuesDate.
            // That is why the totals date can differ from the resources date in this method.
            string query = string.Format(_getStructureAtDateQueryTemplate, Guid.NewGuid().ToString("N"));

            var dataSet = _sqlAdapter.ExecuteQueryToDataSet(
                query,
                queryParams.Select(p => new SqlStoredProcedureParameter(p.Key, new SqlConstant(p.Value))));

            // The resources date comes first in the parameter list, so resourceAndProcessDate is
            // passed first even though it is the second argument of this method.
            DeliverCertificateData data = GetPlacementResourcesCountersFromDataSet(dataSet, resourceAndProcessDate, structureAndTotalValuesDate);

            // The root is looked up by the same GUID that was sent as @RootUID.
            var result = data.HelperPlacements.MaybeGet(new UniqueIdentifierGuid(detailGuid));

            return new Tuple<IDeliverCertificateData, IDetailPlacement>(data, result);
        }

        /// <summary>
        /// Returns the list itself, not a copy. Callers therefore see warnings added later, and
        /// they see an empty sequence after ClearWarnings.
        /// </summary>
        public IEnumerable<string> Warnings
        {
            get { return _warnings; }
        }

        public void ClearWarnings()
        {
            // Empties the shared list in place, so any enumerable a caller kept from Warnings
            // becomes empty too.
            _warnings.Clear();
        }

        /// <summary>
        /// Reads the six result sets by position, so the order of the SELECT blocks in every query
        /// template must stay in step with the table indexes here. The resources date feeds both
        /// resource tables, and the totals date feeds the counter totals.
        /// </summary>
        private static DeliverCertificateData GetPlacementResourcesCountersFromDataSet(DataSet dataSet, DateTime resourcesDate, DateTime totalValuesDate)
        {
            // Each call builds a fresh cache, and every Fill helper below writes into this one
            // object.
            DeliverCertificateData data = new DeliverCertificateData();
            // Indexes 0 to 5 match the "-- 0" to "-- 5" markers in the SQL. If the batch returns
            // fewer than six result sets, one of these index lookups throws before any filling
            // starts.
            DataTable placementDataTable = dataSet.Tables[0];
            DataTable resourcesDataTable = dataSet.Tables[1];
            DataTable standardResourcesDataTable = dataSet.Tables[2];
            DataTable countersDataTable = dataSet.Tables[3];
            DataTable totalValuesDataTable = dataSet.Tables[4];
            DataTable lastProcessDataTable = dataSet.Tables[5];

            // Placements go first so that details, standard details and the parent/child links
            // exist before anything refers to them. The standard resources are filled after the
            // real ones, and counters before totals, because the totals step also fills counters
            // and counter classes.
            FillPlacementFromDataTable(placementDataTable, data);
            // true sends rows to ResourceListForDetail, keyed by the real part.
            FillResourceFromDataTable(data, resourcesDataTable, resourcesDate, true);
            // false sends rows to ResourceListForStandardDetail, keyed by the standard detail.
            FillResourceFromDataTable(data, standardResourcesDataTable, resourcesDate, false);
            FillCountersFromDataTable(countersDataTable, data);
            // The totals reuse the counter and counter-class objects that block 3 created, and
            // they add any counter that appears only in a total.
            FillTotalValuesFromDataTable(data, totalValuesDataTable, totalValuesDate);
            // Runs last and reads only Detail_UID, Process_UID and FinishDate, so it does not
            // depend on the other caches.
            FillLastRepairsFromDataTable(data, lastProcessDataTable);

            // populate counters for standard details
            data.CountersForStandardDetail =
                data.Counters
                    .Where(counter => counter.StandardDetail != null)
                    .GetBacklinks(counter => counter.StandardDetail);

            // Goes back to the load method, which reads HelperPlacements to find the root or
            // roots.
            return data;
        }

        /// <summary>
        /// Creates or updates the placement, detail and standard detail for every row. GetOrCreate
        /// returns the existing object for a UID already seen, so one part listed twice updates a
        /// single object.
        /// </summary>
        private static void FillPlacementFromDataTable(DataTable dataTable, DeliverCertificateData detailsCache)
        {
            // Only the cache is checked. A null dataTable would throw at the loop instead.
            if (detailsCache == null)
            {
                throw new ArgumentNullException("detailsCache");
            }

            // Rows may come in any order. A child row met before its parent's row still links
            // correctly, because GetOrCreate makes the parent placement early and the parent's own
            // row reuses it later.
            foreach (DataRow row in dataTable.Rows)
            {
                // The UID is cast with no DBNull check, so a NULL here would throw
                // InvalidCastException. Every @Details row carries the UID of its source table.
                Guid uid = (Guid)row["UID"];
                string name = DbHelper.GetStringFromSql(row["Name"]);
                // Parent_UID is NULL for the root row of a tree walk and, in the all-structures
                // batch, for every part with no #ParentsMap row.
                Guid? parentUid = DbHelper.GetGuidFromSql(row["Parent_UID"]);
                Guid? standardUid = DbHelper.GetGuidFromSql(row["Standard_UID"]);
                Guid? placementUid = DbHelper.GetGuidFromSql(row["Placement_UID"]);
                // InstallDate is the Data_peremescheniya of the move that put the part under its
                // parent, and it is NULL wherever Parent_UID is.
                DateTime? installDate = DbHelper.GetDateFromSql(row["InstallDate"]);

                // The row's own UID is never null, so it is wrapped directly, while the three
                // optional GUIDs go through FromNullableGuid.
                UniqueIdentifierGuid detailUid = new UniqueIdentifierGuid(uid);
                UniqueIdentifierGuid standardDetailUid = UniqueIdentifierGuid.FromNullableGuid(standardUid);
                UniqueIdentifierGuid parentDetailUid = UniqueIdentifierGuid.FromNullableGuid(parentUid);
                UniqueIdentifierGuid standardPlacementUid = UniqueIdentifierGuid.FromNullableGuid(placementUid);

                // The key is the part's own UID. If this part was already made earlier as some
                // row's parent, that same placement is filled in now.
                DetailPlacement placement = detailsCache.HelperPlacements.GetOrCreate(detailUid);
                // A NULL Parent_UID marks a root. The null check below keeps a root from being
                // added to any parent's Children.
                DetailPlacement parentPlacement = detailsCache.HelperPlacements.GetOrCreate(parentDetailUid);
                // The detail uses the same key as the placement, so a placement and its detail
                // always share a UID.
                Lite.Detail detail = detailsCache.Details.GetOrCreate(detailUid);
                // The null check further down relies on this being null when Standard_UID is NULL.
                Lite.StandardDetail standardDetail = detailsCache.StandardDetails.GetOrCreate(standardDetailUid);

                // A later row for the same UID overwrites Detail, Parent, StandardPlacement and
                // InstallDate, so the last row wins.
                placement.Detail = detail;
                placement.Parent = parentPlacement;
                // The key is Placement_UID, which comes from the Mesto_v_sostave column of the
                // chosen move.
                placement.StandardPlacement = detailsCache.StandardPlacements.GetOrCreate(standardPlacementUid);
                placement.InstallDate = installDate;
                if (parentPlacement != null)
                {
                    // Children is added to once for each row, so a part that appears in two rows
                    // is listed twice under its parent.
                    parentPlacement.Children.Add(placement);
                }

                // Name comes from vBazovij_objekt_TOiR through an inner join. A part missing from
                // that view has no row here, so it has no placement unless some child names it as
                // a parent.
                detail.Name = name;
                // A missing repair count is read as 0.
                detail.RepairNumber = DbHelper.GetInt32FromSql(row["RepairNumber"]) ?? 0;
                // The standard GUID is stored on the detail as well as being used as the cache key
                // above.
                detail.StandardDetailUid = standardDetailUid;
                // These four dates stay null when their columns are NULL. No default is put in
                // their place.
                detail.ServiceStartDate = DbHelper.GetDateFromSql(row["ServiceStartDate"]);
                detail.ProductionDate = DbHelper.GetDateFromSql(row["ProductionDate"]);
                detail.LastRepairDate = DbHelper.GetDateFromSql(row["LastRepairDate"]);
                detail.GuaranteeStartDate = DbHelper.GetDateFromSql(row["GuaranteeStartDate"]);

                // With no standard detail, the Standard_Name column is ignored. The left join
                // leaves it NULL in that case anyway.
                if (standardDetail != null)
                {
                    // Several parts of one standard each write the same Standard_Name, because
                    // they all join to the same std row.
                    standardDetail.Name = DbHelper.GetStringFromSql(row["Standard_Name"]);
                }
            }
        }

        /// <summary>
        /// Fills resource limits from either the real-part table or the standard table. Which
        /// lookup a resource lands in is chosen by isRealDetail, not by which UID column is set.
        /// The real-part rows have a NULL StandardDetail_UID, and the standard rows have a NULL
        /// Detail_UID.
        /// </summary>
        private static void FillResourceFromDataTable(DeliverCertificateData data, DataTable dataTable, DateTime? date, bool isRealDetail)
        {
            // There is one row per resource kind, owner and counter class, because ROW_NUMBER = 1
            // keeps only the latest Data_s for each.
            foreach (DataRow row in dataTable.Rows)
            {
                // The class is filled first so that its ValueType is ready for converting
                // Resource_Value a few lines below.
                Lite.CounterClass counterClass = FillCounterClassFromRow(row, data);
                // The key is Resource_UID. A resource met a second time is the same object, and
                // its fields are overwritten.
                Lite.Resource resource = data.Resources.GetOrCreate(new UniqueIdentifierGuid((Guid)row["Resource_UID"]));

                // The result set has two columns named CounterClass_UID: tt's and the one aliased
                // from cc. ADO.NET gives the second one a suffix, so the name reads the first. The
                // inner join makes the two values equal.
                resource.CounterClassCache.Argument = UniqueIdentifierGuid.FromNullableGuid(DbHelper.GetGuidFromSql(row["CounterClass_UID"]));
                // In real-part rows StandardDetail_UID is the NULL cast in the SQL, and in
                // standard rows Detail_UID is. Exactly one of these two fields is set for each
                // row.
                resource.StandardDetailUid = UniqueIdentifierGuid.FromNullableGuid(DbHelper.GetGuidFromSql(row["StandardDetail_UID"]));
                resource.DetailUid = UniqueIdentifierGuid.FromNullableGuid(DbHelper.GetGuidFromSql(row["Detail_UID"]));
                // Kind and action are stored in the database as strings, and the Resurs helpers
                // convert them.
                resource.ResourceKind = Resurs.ConvertStringToResourceKind(DbHelper.GetStringFromSql(row["Resource_ResourceKind"]));
                // The value is converted only when the counter class has a value type. Otherwise
                // Value keeps whatever the cached resource already held.
                if (counterClass != null && counterClass.ValueType != null)
                {
                    resource.Value = ValueHelper.MaybeConvert(counterClass.ValueType, DbHelper.GetDecimalFromSql(row["Resource_Value"]));
                }
                // Data_s always has a value here, because the WHERE on Data_s <= @ResourcesDate
                // rejects NULL. The direct cast therefore never meets DBNull.
                resource.DateFrom = (DateTime)row["Resource_DateFrom"];
                // Resource_DateTo may be NULL for an open-ended limit. Resource_DateFrom is cast
                // directly, so a NULL there would throw.
                resource.DateTo = row["Resource_DateTo"] == DBNull.Value ? (DateTime?)null : (DateTime)row["Resource_DateTo"];
                resource.Action = Resurs.ConvertStringToResourceAction(DbHelper.GetStringFromSql(row["Resource_ResourceAction"]));
                resource.DocumentId = UniqueIdentifierGuid.FromNullableGuid(DbHelper.GetGuidFromSql(row["Resource_DocumentId"]));

                // The flag chooses the lookup, not the data. The null checks only skip a row whose
                // owner column is NULL, and each SQL block fills its owner column from @Details.
                if (isRealDetail)
                {
                    if (resource.DetailUid != null)
                    {
                        data.ResourceListForDetail.MultiAdd(resource.DetailUid, resource);
                    }
                }
                else
                {
                    if (resource.StandardDetailUid != null)
                    {
                        data.ResourceListForStandardDetail.MultiAdd(resource.StandardDetailUid, resource);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the counter catalogue: every counter declared for each standard detail in the
        /// tree. The counter class is filled before the counter so that both are cached from the
        /// same row.
        /// </summary>
        private static void FillCountersFromDataTable(DataTable dataTable, DeliverCertificateData detailsCache)
        {
            // The same null rule applies here as in FillPlacementFromDataTable.
            if (detailsCache == null)
            {
                throw new ArgumentNullException("detailsCache");
            }

            // There is one row per standard detail in @Details and per counter. A standard shared
            // by several parts repeats its counters, and GetOrCreate folds the repeats into one
            // object.
            foreach (DataRow row in dataTable.Rows)
            {
                // The returned class is not needed here. The call only makes sure the class is
                // cached before the counter refers to its UID.
                FillCounterClassFromRow(row, detailsCache);
                FillCounterFromRow(detailsCache, row);
            }
        }

        /// <summary>
        /// Each row is the latest total for one part and counter, after the historical and manual
        /// values are merged. In block 4, ROW_NUMBER partitions by counter and part. For example, a
        /// historical value dated the 5th and a manual one dated the 8th leave only the one from
        /// the 8th.
        /// </summary>
        private static void FillTotalValuesFromDataTable(DeliverCertificateData data, DataTable dataTable, DateTime? date)
        {
            // In the first two templates there is one row per part and counter. In the third
            // template there can be several per part and counter.
            foreach (DataRow row in dataTable.Rows)
            {
                // The returned class decides whether the three totals below are converted.
                Lite.CounterClass counterClass = FillCounterClassFromRow(row, data);
                // Totals rows carry the Counter_* columns too, so counters found only in a total
                // still end up in data.Counters, with StandardDetail_UID taken from
                // c.Tipovoj_AiKI.
                FillCounterFromRow(data, row);

                // The key is TotalValue_UID, the UID of the row from the historical, manual or
                // actual table that was selected.
                Lite.CounterTotalValue totalValue = data.CounterTotalValues.GetOrCreate(new UniqueIdentifierGuid((Guid)row["TotalValue_UID"]));

                // Detail_UID comes from d.UID in @Details in every block 4 shown.
                totalValue.DetailUid = UniqueIdentifierGuid.FromNullableGuid(DbHelper.GetGuidFromSql(row["Detail_UID"]));
                // Counter_UID is c.UID, joined on TotalValue_Counter, so it equals the raw counter
                // column.
                totalValue.CounterUid = UniqueIdentifierGuid.FromNullableGuid(DbHelper.GetGuidFromSql(row["Counter_UID"]));
                // A missing date is replaced with the system's minimum date, so the total sorts
                // before every dated value.
                totalValue.DateTime = DbHelper.GetDateFromSql(row["TotalValue_Date"]) ?? DateTimeHelper.MinimumDateTimeInDalritor;
                // Without a counter class, the three totals stay as they were, unconverted.
                if (counterClass != null)
                {
                    // All three totals are converted with the class's ValueType. Unlike the
                    // resource step, only the class itself is checked, not its ValueType.
                    totalValue.TotalSne = ValueHelper.MaybeConvert(counterClass.ValueType, DbHelper.GetDecimalFromSql(row["TotalValue_TotalSne"]));
                    totalValue.TotalPpr = ValueHelper.MaybeConvert(counterClass.ValueType, DbHelper.GetDecimalFromSql(row["TotalValue_TotalPpr"]));
                    totalValue.TotalGuarantee = ValueHelper.MaybeConvert(counterClass.ValueType, DbHelper.GetDecimalFromSql(row["TotalValue_TotalGuarantee"]));
                }

                // Totals without a part are not added to the lookup, but they stay in
                // CounterTotalValues.
                if (totalValue.DetailUid != null)
                {
                    // Rows for the same part go into the same list entry, one entry per counter
                    // total.
                    data.TotalValueListForDetail.MultiAdd(totalValue.DetailUid, totalValue);
                }
            }
        }

        /// <summary>
        /// Shared by the resource, counter and totals tables, which all carry the same
        /// CounterClass_* columns. Later rows for the same class overwrite the earlier fields with
        /// the same values. Returns null when GetOrCreate gives no object for the class UID.
        /// </summary>
        private static Lite.CounterClass FillCounterClassFromRow(DataRow row, DeliverCertificateData detailsCache)
        {
            // This reads the first CounterClass_UID column. Blocks 3 and 4 select that name only
            // once, from cc.UID.
            Lite.CounterClass counterClass = detailsCache.CounterClasses.GetOrCreate(UniqueIdentifierGuid.FromNullableGuid(DbHelper.GetGuidFromSql(row["CounterClass_UID"])));
            if (counterClass == null)
            {
                // The caller gets null and handles it: the resource step skips value conversion,
                // and the totals step skips conversion of all three totals.
                return null;
            }

            // ValueType comes from Tip_dannih in the unit table, joined through
            // cc.Edinica_izmereniya.
            counterClass.ValueType = EdinicaIzmereniyaResursov.ConvertStringToValueType(DbHelper.GetStringFromSql(row["CounterClass_ValueType"]));
            counterClass.Name = DbHelper.GetStringFromSql(row["CounterClass_Name"]);
            // Name and Title are both selected from cc.[Name], so they always hold the same text.
            counterClass.Title = DbHelper.GetStringFromSql(row["CounterClass_Title"]);
            // A NULL calendar flag is read as false, and so are the PPR, SNE and guarantee flags
            // of the counters.
            counterClass.IsCalendar = DbHelper.GetBooleanFromSql(row["CounterClass_IsCalendar"]) ?? false;
            // Inkrement_Narabotka and Tip_kalendarnogo_schetchika are strings in the database, and
            // SpravochnikVidovSchetchikov converts them.
            counterClass.CounterType = SpravochnikVidovSchetchikov.ConvertStringToCounterType(DbHelper.GetStringFromSql(row["CounterClass_CounterType"]));
            counterClass.CalendarCounterType = SpravochnikVidovSchetchikov.ConvertStringToCalendarCounterType(DbHelper.GetStringFromSql(row["CounterClass_CalendarCounterType"]));

            // Callers that need the value type use this return value and do not look the class up
            // again.
            return counterClass;
        }

        /// <summary>
        /// Needs the Counter_* columns, so it can only be given rows from the counter-catalogue or
        /// totals result sets. Stops without changes when no counter object is returned for the
        /// UID.
        /// </summary>
        private static void FillCounterFromRow(DeliverCertificateData detailsCache, DataRow row)
        {
            // The key is Counter_UID, which is c.UID from an inner join, so in the blocks shown it
            // is never NULL.
            var counter = detailsCache.Counters.GetOrCreate(UniqueIdentifierGuid.FromNullableGuid(DbHelper.GetGuidFromSql(row["Counter_UID"])));
            if (counter == null)
            {
                return;
            }

            // Only the class key is stored on the counter. The class object itself lives in
            // CounterClasses.
            counter.CounterClassCache.Argument = UniqueIdentifierGuid.FromNullableGuid(DbHelper.GetGuidFromSql(row["CounterClass_UID"]));
            // In block 3 this is d.Standard_UID and in block 4 it is c.Tipovoj_AiKI. Block 3 joins
            // on their equality, so both give the same value for a counter.
            counter.StandardDetailUid = UniqueIdentifierGuid.FromNullableGuid(DbHelper.GetGuidFromSql(row["StandardDetail_UID"]));
            // Individualjnij_Ot_roditelya is stored as a string, and Schetchik converts it.
            counter.Inheritance = Schetchik.ConvertStringToCounterInheritance(DbHelper.GetStringFromSql(row["Counter_Inheritance"]));
            counter.CountPpr = DbHelper.GetBooleanFromSql(row["Counter_CountPpr"]) ?? false;
            counter.CountSne = DbHelper.GetBooleanFromSql(row["Counter_CountSne"]) ?? false;
            counter.CountGuarantee = DbHelper.GetBooleanFromSql(row["Counter_CountGuarantee"]) ?? false;
            // A later row for the same counter writes the same Name again, because every row takes
            // it from the same vSchetchik record.
            counter.Name = DbHelper.GetStringFromSql(row["Counter_Name"]);
        }

        /// <summary>
        /// One finished repair per part. Block 5 keeps only rn = 1 per repaired object, limited to
        /// processes whose class and stage match the two constants spliced into the SQL text. Those
        /// constants are literals, not parameters, so a quote character in them would break the
        /// query.
        /// </summary>
        private static void FillLastRepairsFromDataTable(DeliverCertificateData data, DataTable latestRepairsDataTable)
        {
            // Block 5 keeps rn = 1 per Objekt_remonta, so each part UID arrives at most once, even
            // if @Details lists the part twice.
            foreach (DataRow row in latestRepairsDataTable.Rows)
            {
                // Process_UID is cast directly and comes from p.UID through inner joins.
                Guid processUid = (Guid)row["Process_UID"];

                // Detail_UID is d.UID, so it matches the keys used for placements and details.
                UniqueIdentifierGuid detailUid = new UniqueIdentifierGuid((Guid)row["Detail_UID"]);

                // FinishDate is read as nullable, but the WHERE on Okonchanie_aktualjnoe <=
                // @ProcessDate already drops NULL dates, so every row that reaches here has one.
                DeliverProcess repair =
                    new DeliverProcess(new UniqueIdentifierGuid(processUid))
                        {
                            EffectiveFinishDate = DbHelper.GetDateFromSql(row["FinishDate"])
                        };

                // Add is used rather than an indexer. If the same part UID ever reaches this point
                // twice, the outcome depends on the collection behind LastProcessForDetail.
                data.LastProcessForDetail.Add(detailUid, repair);
            }
        }
    }
}

namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class UpdateNotificationUserListView : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(UpdateNotificationUserListView));
        
        public override void Up()
        {
            Sql(@"
SET XACT_ABORT ON;
BEGIN TRANSACTION;

declare @user nvarchar = N'q';
declare @date datetime2 = getdate();
declare @NotificationMessageId int;

select @NotificationMessageId = [Id] from [dbo].[EntityTypes] where [Name]=N'NotificationMessageEntity';

-- update NotificationMessage ListViewSetting for user to make it the last one
INSERT INTO [dbo].[ListViewSettings]
           ([UID]
           ,[EntityTypeId]
           ,[Name]
           ,[Caption]
           ,[IsDefault]
           ,[IsActive]
           ,[ListViewString]
           ,[CreatedBy]
           ,[CreatedAt]
           ,[ModifiedBy]
           ,[ModifiedAt])
     VALUES
           (newid()
           ,@NotificationMessageId
           ,'3a783f47-eceb-4883-a25b-5dfaa5056030'
           ,N'Сообщения пользователя'
           ,0
           ,1
           ,N'<?xml version=""1.0"" encoding=""utf-16""?><ListViewInfo xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""><Properties><ListViewPropertyInfo><Name>Name</Name><VisibleIndex>-1</VisibleIndex><GridRow>0</GridRow><IsCalculated>false</IsCalculated><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>997</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Наименование</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>None</SortOrder><SortIndex>-1</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>true</AllowServerFiltering></ListViewPropertyInfo><ListViewPropertyInfo><Name>Date</Name><VisibleIndex>2</VisibleIndex><GridRow>0</GridRow><IsCalculated>false</IsCalculated><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>113.49999999999994</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Дата отправки</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>Descending</SortOrder><SortIndex>0</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>true</AllowServerFiltering></ListViewPropertyInfo><ListViewPropertyInfo><Name>Subject</Name><VisibleIndex>0</VisibleIndex><GridRow>0</GridRow><IsCalculated>false</IsCalculated><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>913</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Заголовок</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>None</SortOrder><SortIndex>-1</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>true</AllowServerFiltering></ListViewPropertyInfo><ListViewPropertyInfo><Name>_f495889d_2d26f5_2d473c_2db780_2d325f16263173</Name><VisibleIndex>3</VisibleIndex><GridRow>0</GridRow><IsCalculated>true</IsCalculated><CalcExpression>IfThenElse(NotNull(BodyStream), ""Да"", ""Нет"")</CalcExpression><CalcExpressionResultTypeName>String</CalcExpressionResultTypeName><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>80.499999999999972</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Файл</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>None</SortOrder><SortIndex>-1</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>false</AllowServerFiltering></ListViewPropertyInfo><ListViewPropertyInfo><Name>_76a29e56_2d10ce_2d47e4_2daa1b_2d0bed727f5beb</Name><VisibleIndex>-1</VisibleIndex><GridRow>0</GridRow><IsCalculated>true</IsCalculated><CalcExpression>IfThenElse(ListContains(ArrayList(null(), """", MultyAndOp( IsRead, ( SysUserId = CurrentUser() ) ), $Array$Addressees)), """", ""Не прочитано"")</CalcExpression><CalcExpressionResultTypeName>String</CalcExpressionResultTypeName><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>120</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Прочитано мной</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>None</SortOrder><SortIndex>-1</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>false</AllowServerFiltering></ListViewPropertyInfo><ListViewPropertyInfo><Name>_35966cb2_2dffec_2d4a54_2d95f4_2d2f59bd08bb5e</Name><VisibleIndex>1</VisibleIndex><GridRow>0</GridRow><IsCalculated>true</IsCalculated><CalcExpression>ListToDescription(MultyList( SysUserId.UserName ), """", "";"", ArrayList(null(), """", True, $Array$Addressees))</CalcExpression><CalcExpressionResultTypeName>String</CalcExpressionResultTypeName><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>120</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Получатели</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>None</SortOrder><SortIndex>-1</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>false</AllowServerFiltering></ListViewPropertyInfo></Properties><Bands /><ViewType>Table</ViewType><Filter /><ShowChildTypes>true</ShowChildTypes><AllowResizing>true</AllowResizing><AllowColumnMoving>true</AllowColumnMoving><AutoWidth>true</AutoWidth><AllowBestFit>true</AllowBestFit><BestFitArea>31</BestFitArea><BestFitMode>4</BestFitMode><ApplyBestFit>true</ApplyBestFit><ShowColumnHeaders>true</ShowColumnHeaders><AllowChangeColumnParent>true</AllowChangeColumnParent><AllowChangeBandParent>false</AllowChangeBandParent><AllowBandMoving>true</AllowBandMoving><AllowBandResizing>true</AllowBandResizing><ShowBandsPanel>true</ShowBandsPanel><AllowMoveColumnToDropArea>true</AllowMoveColumnToDropArea><ShowNodeImages>false</ShowNodeImages><ShowTotalSummary>false</ShowTotalSummary><ShowFixedTotalSummary>false</ShowFixedTotalSummary><GroupSummaryDisplayMode>0</GroupSummaryDisplayMode><Summaries /><GroupSummaries /><ShowGroupFooters>false</ShowGroupFooters><ShowGroupedColumns>false</ShowGroupedColumns><AllowPartialGrouping>false</AllowPartialGrouping><AllowGrouping>true</AllowGrouping><ShowGroupPanel>false</ShowGroupPanel><AllowFixedGroups xsi:nil=""true"" /><ShowFilterPanelMode>0</ShowFilterPanelMode><ShowAutoFilterRow>true</ShowAutoFilterRow><AllowColumnFiltering>true</AllowColumnFiltering><AllowFilterEditor>true</AllowFilterEditor><FilterMode>0</FilterMode><ExpandNodesOnFiltering>false</ExpandNodesOnFiltering><ShowSearchPanelMode>0</ShowSearchPanelMode><SearchPanelFindMode>0</SearchPanelFindMode><AllowSorting>true</AllowSorting><AllowConditionalFormattingMenu>true</AllowConditionalFormattingMenu><AllowConditionalFormattingManager>true</AllowConditionalFormattingManager><AllowCellMerge>false</AllowCellMerge><MaxRowNumber xsi:nil=""true"" /><ShowDataNavigator>false</ShowDataNavigator><ShowCheckboxes>false</ShowCheckboxes><ShowRowNumbers>true</ShowRowNumbers><FormatConditions><FormatConditionInfo><Expression>[_76a29e56_2d10ce_2d47e4_2daa1b_2d0bed727f5beb] = ''Не прочитано''</Expression><FieldName>_76a29e56_2d10ce_2d47e4_2daa1b_2d0bed727f5beb</FieldName><IsEnabled>true</IsEnabled><Format><Background>-256</Background><FontSize>0</FontSize><FontStyle>Normal</FontStyle><Foreground xsi:nil=""true"" /><TextDecorations /></Format><ValueRule>Expression</ValueRule></FormatConditionInfo></FormatConditions></ListViewInfo>'
           ,@user
           ,@date
           ,@user
           ,@date)

declare @modelVersion int;
declare @needPS bit = 0;
select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];

INSERT INTO [dbo].[ModelDefinition] 
([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) 
VALUES (DATEADD(ss,1,@date), @user, N'UpdateNotificationUserListView', N'Dalritor', 5, 6, @needPS, @modelVersion);

COMMIT TRANSACTION;
GO
");
        }
        
        public override void Down()
        {
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201706271312033_UpdateNotificationUserListView"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return ((global::System.Resources.ResourceManager)this.Resources).GetString("Target"); }
        }
    }
}

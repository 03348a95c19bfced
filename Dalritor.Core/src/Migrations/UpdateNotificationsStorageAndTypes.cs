/*
 * Moves notification data out of two table columns and into entity metadata rows. Up drops the
 * IsUserNotification column of NotificationQueue and the User column of NotificationRules. It then
 * runs one T-SQL script that looks up type and property ids by name and registers new properties,
 * editor forms, list views and type and property meta-settings for the notification message and
 * read-info types, then records a new model version. Down only restores the two dropped columns.
 * Entity Framework orders and tracks this migration by the id given in the other partial
 * declaration of the class, so both halves must keep the same class name.
 */
namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdateNotificationsStorageAndTypes : DbMigration
    {
        public override void Up()
        {
            // The values in this column are discarded. Down re-adds the column with every row set
            // to false, so rolling back does not recover the per-entry flag.
            DropColumn("dbo.NotificationQueue", "IsUserNotification");
            // Dropping this string column loses its contents. Down re-creates it as a nullable
            // string, so existing rule rows get null instead of their old values.
            DropColumn("dbo.NotificationRules", "User");
			// Every id is looked up by name first, and the two message property lookups need
			// @NotificationMessageId to be set already. @maxId is the larger of the next free
			// property id and the next free type id, plus one: with next ids 120 and 85,
			// 0.5*(205+35)=120, then 121. Both tables must already hold rows, or MAX yields NULL.
			// RuleUID and SysUserId are inserted only when absent, and @maxId advances only when
			// one is inserted; the forms, meta-definitions and list views are inserted unguarded.
			// The read-info list view's Name matches the ListViewSettings value of the Addressees
			// grid in the message form. The ModelDefinition row takes the next Version, stamped
			// one second after @date.
			Sql(@"
declare @user nvarchar = N'q';

declare @date datetime2 = getdate();

declare @ObjectEntityTypeId int;
declare @RootAdditionalEntityTypeId int;
declare @StringTypeId int;
declare @FileTypeId int;
declare @IntTypeId int;
declare @DateTimeId int;
declare @BooleanTypeId int;
declare @NotificationMessageId int;
declare @UserTypeId int;
declare @NotificationReadedInfoId int;
declare @NotificationEntityPropertyId int;
declare @NotificationDatePropertyId int;
declare @NamePropertyId int;

select @ObjectEntityTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'Object';
select @RootAdditionalEntityTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'RootAdditional';
select @StringTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'String';
select @IntTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'Int32';
select @DateTimeId = [Id] from [dbo].[EntityTypes] where [Name]=N'DateTime';
select @FileTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'File';
select @BooleanTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'Boolean';
select @NotificationMessageId = [Id] from [dbo].[EntityTypes] where [Name]=N'NotificationMessageEntity';
select @NotificationReadedInfoId = [Id] from [dbo].[EntityTypes] where [Name]=N'NotificationReadedInfo';
select @UserTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'SysUser';
select @NotificationEntityPropertyId = [Id] from [dbo].[EntityProperties] where [Name]=N'Entity' and [DeclaringTypeId] = @NotificationMessageId ;
select @NotificationDatePropertyId = [Id] from [dbo].[EntityProperties] where [Name]=N'Date' and [DeclaringTypeId] = @NotificationMessageId ;
select @NamePropertyId = [Id] from [dbo].[EntityProperties] where [Name]=N'Name' and [DeclaringTypeId] = @ObjectEntityTypeId ;

declare @maxId int;
declare @modelVersion int;

declare @propertyId int;
select @propertyId = MAX([Id]) + 1 from [dbo].[EntityProperties];
declare @typeId int;
select @typeId = MAX([Id]) + 1 from [dbo].[EntityTypes];
set @maxId = 0.5 * ((@propertyId + @typeId) + ABS(@propertyId - @typeId));
set @maxId = @maxId + 1;

declare @needPS bit =1;
select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];
set @needPS = 1;

INSERT INTO [dbo].[EditorForms]
           ([UID]
           ,[EntityTypeId]
           ,[EditorFormString]
           ,[CreatedBy]
           ,[CreatedAt]
           ,[ModifiedBy]
           ,[ModifiedAt])
     VALUES
           (newid()
           ,@NotificationMessageId
           ,N'<CustomizableLayoutControl ID=""Layout"" Orientation=""Vertical"" AdditionalControls=""""><LayoutGroup ID=""_16"" Header=""Уведомление"" IsCollapsed=""False"" ItemSpace=""3"" Orientation=""Vertical"" View=""GroupBox"" Width=""NaN"" Height=""NaN"" IsCollapsible=""False"" ItemLabelsAlignment=""Default"" MaxHeight=""10000"" MaxWidth=""10000"" MinHeight=""5"" MinWidth=""5"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" IsVisible="""" IsReadOnly=""""><LayoutGroup Header="""" IsCollapsed=""False"" ItemSpace=""3"" Orientation=""Horizontal"" View=""Group"" Width=""NaN"" Height=""NaN"" IsCollapsible=""False"" ItemLabelsAlignment=""Default"" MaxHeight=""10000"" MaxWidth=""10000"" MinHeight=""5"" MinWidth=""5"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" IsVisible="""" IsReadOnly="""" Background=""&lt;SolidColorBrush xmlns=&quot;http://schemas.microsoft.com/winfx/2006/xaml/presentation&quot;&gt;#00FFFFFF&lt;/SolidColorBrush&gt;""><Element ID=""Name"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Наименование"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""StringEdit"" PropertyName=""Name"" /><Element ID=""EntityIcon"" HorizontalAlignment=""Right"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Иконка"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""IconEdit"" PropertyName=""EntityIcon"" /></LayoutGroup><Element ID=""UID"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""UID"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""StringEdit"" PropertyName=""UID"" /><Element ID=""IsUserNotification"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Пользовательское уведомление"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""CheckEdit"" PropertyName=""IsUserNotification"" /><Element ID=""Subject"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Заголовок"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""StringEdit"" PropertyName=""Subject"" /><Element ID=""Date"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Дата отправки"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""DateEdit"" PropertyName=""Date"" /><Element ID=""Rule"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Правило"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""SpinEdit"" PropertyName=""Rule"" /><Element ID=""Entity"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Сущность"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""ReferenceLookUpEdit"" PropertyName=""Entity"" LoadAsync=""True"" LoadImmediately=""False"" SearchEnabled=""True"" ShowAdd=""False"" ShowClear=""True"" ShowEdit=""True"" ShowRefresh=""False"" ShowOnlyDisplayProperty=""False"" ShowInWindow=""False"" LoadMannualy=""False"" ShowSettings=""False"" DisplayCount="""" DisplayProperty=""Name"" ListViewSettings=""d9212973adc8497fb83d284229af68bd"" /><Element ID=""BodyString"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Тело (строковое)"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""StringEdit"" PropertyName=""BodyString"" /><Element ID=""BodyStream"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""260"" Label=""Тело (файл)"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""HtmlFileViewer"" PropertyName=""BodyStream"" /><Element ID=""Addressees"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Stretch"" Width=""NaN"" Height=""NaN"" Label=""Адресаты"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""ArrayGrid"" PropertyName=""Addressees"" LoadAsync=""False"" LoadImmediately=""False"" SearchEnabled=""False"" ShowAdd=""False"" ShowClear=""False"" ShowEdit=""False"" ShowRefresh=""False"" ShowOnlyDisplayProperty=""False"" ShowInWindow=""False"" LoadMannualy=""False"" ShowSettings=""False"" DisplayCount="""" DisplayProperty=""Name"" ListViewSettings=""7f2cc664-564c-4c4b-a2d4-28eb53713c7b"" GridViewStyle=""Table"" SearchPanelFindMode=""Always"" ShowFilterPanelMode=""Default"" ShowSearchPanelFindButton=""False"" ShowSearchPanelMode=""Default"" MaxGridHeight=""750"" /></LayoutGroup><LayoutGroup Header="""" IsCollapsed=""False"" ItemSpace=""3"" Orientation=""Horizontal"" View=""Group"" Width=""NaN"" Height=""NaN"" IsCollapsible=""False"" ItemLabelsAlignment=""Default"" MaxHeight=""10000"" MaxWidth=""10000"" MinHeight=""5"" MinWidth=""5"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" IsVisible=""True"" IsReadOnly=""False""><Element ID=""CreatedBy"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Создал"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""StringEdit"" PropertyName=""CreatedBy"" /><Element ID=""CreatedAt"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Создан"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""DateEdit"" PropertyName=""CreatedAt"" /><Element ID=""ModifiedAt"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Изменен"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""DateEdit"" PropertyName=""ModifiedAt"" /><Element ID=""ModifiedBy"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Изменил"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""StringEdit"" PropertyName=""ModifiedBy"" /></LayoutGroup><AvailableItems /></CustomizableLayoutControl>'
           ,@user
           ,@date
           ,@user
           ,@date)

INSERT INTO [dbo].[EditorForms]
           ([UID]
           ,[EntityTypeId]
           ,[EditorFormString]
           ,[CreatedBy]
           ,[CreatedAt]
           ,[ModifiedBy]
           ,[ModifiedAt])
     VALUES
           (newid()
           ,@NotificationReadedInfoId
           ,N'<CustomizableLayoutControl ID=""Layout"" Orientation=""Vertical"" AdditionalControls=""""><LayoutGroup ID=""4"" Header=""Состояние уведомления"" IsCollapsed=""False"" ItemSpace=""3"" Orientation=""Horizontal"" View=""GroupBox"" Width=""NaN"" Height=""NaN"" IsCollapsible=""False"" ItemLabelsAlignment=""Default"" MaxHeight=""10000"" MaxWidth=""10000"" MinHeight=""5"" MinWidth=""5"" ScrollBars=""None"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" IsVisible="""" IsReadOnly=""""><Element ID=""User"" HorizontalAlignment=""Stretch"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Пользователь"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""StringEdit"" PropertyName=""User"" /><Element ID=""IsRead"" HorizontalAlignment=""Right"" VerticalAlignment=""Top"" Width=""NaN"" Height=""NaN"" Label=""Прочитано"" AddColonToLabel=""True"" ElementSpace=""3"" LabelHorizontalAlignment=""Left"" LabelVerticalAlignment=""Top"" LabelPosition=""Left"" AllowHorizontalSizing=""False"" AllowVerticalSizing=""False"" MaxHeight=""Infinity"" MaxWidth=""Infinity"" MinHeight=""0"" MinWidth=""0"" EditorType=""CheckEdit"" PropertyName=""IsRead"" /></LayoutGroup><AvailableItems /></CustomizableLayoutControl>'
           , @user
           ,@date
           ,@user
           ,@date)

DELETE FROM [dbo].[EntityProperties]
      WHERE DeclaringTypeId = @NotificationMessageId and Name = 'Rule'

if not exists(select 1 from [dbo].[EntityProperties] where [Name]=N'RuleUID' and [DeclaringTypeId] = @NotificationMessageId)
begin
INSERT INTO [dbo].[EntityProperties]
           ([Id]
           ,[ModifiedAt]
           ,[DeletedAt]
           ,[Name]
           ,[ModifiedBy]
           ,[IsArray]
           ,[PropertyTypeId]
           ,[DeclaringTypeId]
           ,[DeletedBy])
     VALUES
           (@maxId
           ,@date
           ,null
           ,'RuleUID'
           ,@user
           ,0
           ,@StringTypeId
           ,@NotificationMessageId
           ,null)

set @maxId = @maxId + 1;
end

if not exists(select 1 from [dbo].[EntityProperties] where [Name]=N'SysUserId' and [DeclaringTypeId] = @NotificationReadedInfoId)
begin
	INSERT INTO [dbo].[EntityProperties]
			   ([Id]
			   ,[ModifiedAt]
			   ,[DeletedAt]
			   ,[Name]
			   ,[ModifiedBy]
			   ,[IsArray]
			   ,[PropertyTypeId]
			   ,[DeclaringTypeId]
			   ,[DeletedBy])
		 VALUES
			   (@maxId
			   ,@date
			   ,null
			   ,'SysUserId'
			   ,@user
			   ,0
			   ,@UserTypeId
			   ,@NotificationReadedInfoId
			   ,null)

	set @maxId = @maxId + 1;
end;

INSERT INTO [dbo].[TypeMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityTypeId])
     VALUES
           ('IsSystemOnly'
           ,@date
           ,'True'
           ,@user
           ,0
           ,@NotificationMessageId)

INSERT INTO [dbo].[TypeMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityTypeId])
     VALUES
           ('ProhibitAttribute'
           ,@date
           ,'Add, Edit, Delete'
           ,@user
           ,0
           ,@NotificationMessageId)

INSERT INTO [dbo].[TypeMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityTypeId])
     VALUES
           ('ReadOnly'
           ,@date
           ,'True'
           ,@user
           ,0
           ,@NotificationMessageId)

INSERT INTO [dbo].[TypeMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityTypeId])
     VALUES
           ('ProhibitAttribute'
           ,@date
           ,'Add, Delete'
           ,@user
           ,0
           ,@NotificationReadedInfoId)

INSERT INTO [dbo].[TypeMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityTypeId])
     VALUES
           ('ReadOnly'
           ,@date
           ,'True'
           ,@user
           ,0
           ,@NotificationReadedInfoId)

INSERT INTO [dbo].[PropertyMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityPropertyId]
           ,[EntityTypeId])
     VALUES
           ('Browsable'
           ,@date
           ,'True'
           ,@user
           ,0
           ,@NotificationEntityPropertyId
           ,@NotificationMessageId)

INSERT INTO [dbo].[PropertyMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityPropertyId]
           ,[EntityTypeId])
     VALUES
           ('SaveCalculatedValue'
           ,@date
           ,'False'
           ,@user
           ,0
           ,@NamePropertyId
           ,@NotificationMessageId)

INSERT INTO [dbo].[PropertyMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityPropertyId]
           ,[EntityTypeId])
     VALUES
           ('Mandatory'
           ,@date
           ,'False'
           ,@user
           ,0
           ,@NamePropertyId
           ,@NotificationMessageId)

INSERT INTO [dbo].[PropertyMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityPropertyId]
           ,[EntityTypeId])
     VALUES
           ('Pattern'
           ,@date
           ,'Subject'
           ,@user
           ,0
           ,@NamePropertyId
           ,@NotificationMessageId)

INSERT INTO [dbo].[PropertyMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityPropertyId]
           ,[EntityTypeId])
     VALUES
           ('ShowDateTime'
           ,@date
           ,'True'
           ,@user
           ,0
           ,@NotificationDatePropertyId
           ,@NotificationMessageId)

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
           ,'efdd781e-8d48-4d26-a35a-3300bf4b16cc'
           ,N'Стандартный просмотр'
           ,0
           ,1
           ,N'<?xml version=""1.0"" encoding=""utf-16""?><ListViewInfo xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""><Properties><ListViewPropertyInfo><Name>Name</Name><VisibleIndex>-1</VisibleIndex><GridRow>0</GridRow><IsCalculated>false</IsCalculated><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>997</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Наименование</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>None</SortOrder><SortIndex>-1</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>true</AllowServerFiltering></ListViewPropertyInfo><ListViewPropertyInfo><Name>Date</Name><VisibleIndex>2</VisibleIndex><GridRow>0</GridRow><IsCalculated>false</IsCalculated><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>104</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Дата отправки</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>Ascending</SortOrder><SortIndex>0</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>true</AllowServerFiltering></ListViewPropertyInfo><ListViewPropertyInfo><Name>Subject</Name><VisibleIndex>1</VisibleIndex><GridRow>0</GridRow><IsCalculated>false</IsCalculated><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>939</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Заголовок уведомления</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>Ascending</SortOrder><SortIndex>1</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>true</AllowServerFiltering></ListViewPropertyInfo><ListViewPropertyInfo><Name>_f495889d_2d26f5_2d473c_2db780_2d325f16263173</Name><VisibleIndex>3</VisibleIndex><GridRow>0</GridRow><IsCalculated>true</IsCalculated><CalcExpression>IfThenElse(NotNull(BodyStream), ""Да"", ""Нет"")</CalcExpression><CalcExpressionResultTypeName>String</CalcExpressionResultTypeName><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>64.000000000000028</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Вложение</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>None</SortOrder><SortIndex>-1</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>false</AllowServerFiltering></ListViewPropertyInfo><ListViewPropertyInfo><Name>EntityIcon</Name><VisibleIndex>0</VisibleIndex><GridRow>0</GridRow><IsCalculated>false</IsCalculated><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>64.000000000000028</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Иконка</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>None</SortOrder><SortIndex>-1</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>true</AllowServerFiltering></ListViewPropertyInfo></Properties><Bands /><ViewType>Table</ViewType><Filter /><ShowChildTypes>true</ShowChildTypes><AllowResizing>true</AllowResizing><AllowColumnMoving>true</AllowColumnMoving><AutoWidth>true</AutoWidth><AllowBestFit>true</AllowBestFit><BestFitArea>31</BestFitArea><BestFitMode>4</BestFitMode><ApplyBestFit>true</ApplyBestFit><ShowColumnHeaders>true</ShowColumnHeaders><AllowChangeColumnParent>true</AllowChangeColumnParent><AllowChangeBandParent>false</AllowChangeBandParent><AllowBandMoving>true</AllowBandMoving><AllowBandResizing>true</AllowBandResizing><ShowBandsPanel>true</ShowBandsPanel><AllowMoveColumnToDropArea>true</AllowMoveColumnToDropArea><ShowNodeImages>false</ShowNodeImages><ShowTotalSummary>false</ShowTotalSummary><ShowFixedTotalSummary>false</ShowFixedTotalSummary><GroupSummaryDisplayMode>0</GroupSummaryDisplayMode><Summaries /><GroupSummaries /><ShowGroupFooters>false</ShowGroupFooters><ShowGroupedColumns>false</ShowGroupedColumns><AllowPartialGrouping>false</AllowPartialGrouping><AllowGrouping>true</AllowGrouping><ShowGroupPanel>false</ShowGroupPanel><AllowFixedGroups xsi:nil=""true"" /><ShowFilterPanelMode>0</ShowFilterPanelMode><ShowAutoFilterRow>true</ShowAutoFilterRow><AllowColumnFiltering>true</AllowColumnFiltering><AllowFilterEditor>true</AllowFilterEditor><FilterMode>0</FilterMode><ExpandNodesOnFiltering>false</ExpandNodesOnFiltering><ShowSearchPanelMode>0</ShowSearchPanelMode><SearchPanelFindMode>0</SearchPanelFindMode><AllowSorting>true</AllowSorting><AllowConditionalFormattingMenu>true</AllowConditionalFormattingMenu><AllowConditionalFormattingManager>true</AllowConditionalFormattingManager><AllowCellMerge>false</AllowCellMerge><MaxRowNumber xsi:nil=""true"" /><ShowDataNavigator>false</ShowDataNavigator><ShowCheckboxes>false</ShowCheckboxes><ShowRowNumbers>true</ShowRowNumbers><FormatConditions /></ListViewInfo>'
           ,@user
           ,@date
           ,@user
           ,@date)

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
           ,@NotificationReadedInfoId
           ,'7f2cc664-564c-4c4b-a2d4-28eb53713c7b'
           ,N'Стандартный просмотр'
           ,0
           ,1
           ,N'<?xml version=""1.0"" encoding=""utf-16""?><ListViewInfo xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""><Properties><ListViewPropertyInfo><Name>User</Name><VisibleIndex>1</VisibleIndex><GridRow>0</GridRow><IsCalculated>false</IsCalculated><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>1008</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Пользователь</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>None</SortOrder><SortIndex>-1</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>true</AllowServerFiltering></ListViewPropertyInfo><ListViewPropertyInfo><Name>IsRead</Name><VisibleIndex>0</VisibleIndex><GridRow>0</GridRow><IsCalculated>false</IsCalculated><AllowMoving xsi:nil=""true"" /><AllowResizing xsi:nil=""true"" /><FixedWidth>false</FixedWidth><MinWidth>5</MinWidth><Width>99</Width><Fixed>0</Fixed><AllowBestFit xsi:nil=""true"" /><BestFitArea>31</BestFitArea><BestFitMode>0</BestFitMode><Header>Прочитано</Header><GroupIndex>-1</GroupIndex><AllowGrouping xsi:nil=""true"" /><GroupInterval>0</GroupInterval><AllowColumnFiltering xsi:nil=""true"" /><AllowAutoFilter>true</AllowAutoFilter><ImmediateUpdateAutoFilter>true</ImmediateUpdateAutoFilter><AutoFilterCondition>2</AutoFilterCondition><FilterPopupMode>0</FilterPopupMode><ImmediateUpdateColumnFilter>true</ImmediateUpdateColumnFilter><AllowSorting xsi:nil=""true"" /><SortOrder>None</SortOrder><SortIndex>-1</SortIndex><AllowCellMerge>false</AllowCellMerge><AllowServerFiltering>true</AllowServerFiltering></ListViewPropertyInfo></Properties><Bands /><ViewType>Table</ViewType><Filter /><ShowChildTypes>true</ShowChildTypes><AllowResizing>true</AllowResizing><AllowColumnMoving>true</AllowColumnMoving><AutoWidth>true</AutoWidth><AllowBestFit>true</AllowBestFit><BestFitArea>31</BestFitArea><BestFitMode>4</BestFitMode><ApplyBestFit>true</ApplyBestFit><ShowColumnHeaders>true</ShowColumnHeaders><AllowChangeColumnParent>true</AllowChangeColumnParent><AllowChangeBandParent>false</AllowChangeBandParent><AllowBandMoving>true</AllowBandMoving><AllowBandResizing>true</AllowBandResizing><ShowBandsPanel>true</ShowBandsPanel><AllowMoveColumnToDropArea>true</AllowMoveColumnToDropArea><ShowNodeImages>false</ShowNodeImages><ShowTotalSummary>false</ShowTotalSummary><ShowFixedTotalSummary>false</ShowFixedTotalSummary><GroupSummaryDisplayMode>0</GroupSummaryDisplayMode><Summaries /><GroupSummaries /><ShowGroupFooters>false</ShowGroupFooters><ShowGroupedColumns>false</ShowGroupedColumns><AllowPartialGrouping>false</AllowPartialGrouping><AllowGrouping>true</AllowGrouping><ShowGroupPanel>false</ShowGroupPanel><AllowFixedGroups xsi:nil=""true"" /><ShowFilterPanelMode>0</ShowFilterPanelMode><ShowAutoFilterRow>true</ShowAutoFilterRow><AllowColumnFiltering>true</AllowColumnFiltering><AllowFilterEditor>true</AllowFilterEditor><FilterMode>0</FilterMode><ExpandNodesOnFiltering>false</ExpandNodesOnFiltering><ShowSearchPanelMode>0</ShowSearchPanelMode><SearchPanelFindMode>0</SearchPanelFindMode><AllowSorting>true</AllowSorting><AllowConditionalFormattingMenu>true</AllowConditionalFormattingMenu><AllowConditionalFormattingManager>true</AllowConditionalFormattingManager><AllowCellMerge>false</AllowCellMerge><MaxRowNumber xsi:nil=""true"" /><ShowDataNavigator>false</ShowDataNavigator><ShowCheckboxes>false</ShowCheckboxes><ShowRowNumbers>true</ShowRowNumbers><FormatConditions /></ListViewInfo>'
           , @user
           ,@date
           ,@user
           ,@date)

INSERT INTO [dbo].[ModelDefinition] 
([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) 
VALUES (DATEADD(ss,1,@date), @user, N'UpdateNotificationsStorageAndTypes', N'Dalritor', 5, 5, @needPS, @modelVersion);
GO
");
        }
        
        /// <summary>
        /// Reverses only the schema part of Up. The two columns come back, but the editor forms,
        /// properties, meta-definitions, list views and model version row inserted by the script
        /// remain. The Rule property that the script deleted is not restored.
        /// </summary>
        public override void Down()
        {
            // Re-created as a nullable string with a 20-character limit. The values dropped by Up
            // are not brought back, so every existing rule row holds null.
            AddColumn("dbo.NotificationRules", "User", c => c.String(maxLength: 20));
            // The column is non-nullable, so the default of false lets it be added to a table that
            // already has rows. Every existing queue entry receives false.
            AddColumn("dbo.NotificationQueue", "IsUserNotification", c => c.Boolean(nullable: false, defaultValue: false));
        }
    }
}

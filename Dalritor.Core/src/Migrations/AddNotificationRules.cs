/*
 * Adds notification support to the database. Up first creates the NotificationRules table through
 * the EF6 migration builder. It then runs one T-SQL script that registers two entity types and
 * their properties in the metadata tables and records a new ModelDefinition version. The script
 * draws Ids for new EntityTypes and EntityProperties rows from one shared counter, so the order of
 * its inserts fixes which Id each row gets. Down drops the NotificationRules table with its keys
 * and indexes, and leaves the rows the script inserted in place.
 */
namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddNotificationRules : DbMigration
    {
        public override void Up()
        {
            // Id is an identity key, and each foreign key column gets its own index. With
            // cascadeDelete on DataType_Id, deleting an EntityTypes row also deletes every rule
            // that references it. BodyReport_UID is nullable and is the only column tied to
            // dbo.Report. BodyReport_LiveInstanceId is a non-null int with no foreign key.
            CreateTable(
                "dbo.NotificationRules",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 200),
                        Description = c.String(),
                        Query = c.String(maxLength: 1000),
                        IsHowAddresseeId = c.Boolean(nullable: false),
                        Addressees = c.String(maxLength: 1000),
                        IsHowSubject = c.Boolean(nullable: false),
                        Subject = c.String(),
                        IsHowBodyString = c.Boolean(nullable: false),
                        BodyString = c.String(maxLength: 1000),
                        DispatchPeriod = c.Time(nullable: false, precision: 7),
                        Schedule = c.String(nullable: false),
                        DispatchCondition = c.String(),
                        CustomDispatchConditionScript = c.String(),
                        DataType_Id = c.Int(),
                        DeletedBy = c.String(maxLength: 50),
                        DeletedAt = c.DateTime(precision: 7, storeType: "datetime2"),
                        TestedBy = c.String(maxLength: 50),
                        TestedAt = c.DateTime(precision: 7, storeType: "datetime2"),
                        WasDeleted = c.Boolean(nullable: false),
                        ModifiedBy = c.String(maxLength: 20),
                        BodyReport_UID = c.Guid(),
                        BodyReport_LiveInstanceId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Report", t => t.BodyReport_UID)
                .ForeignKey("dbo.EntityTypes", t => t.DataType_Id, cascadeDelete: true)
                .Index(t => t.BodyReport_UID)
                .Index(t => t.DataType_Id);
            
            // The expression 0.5 * ((a + b) + ABS(a - b)) equals the larger of a and b, and the
            // sum is always even, so the int result is exact. For example, with property 120 and
            // type 45 it gives 0.5 * (165 + 75) = 120, and the next step makes it 121. The counter
            // is then raised by one after each type or property insert. The Addressees property
            // (IsArray = 1, typed as NotificationReadedInfo) gets two meta rows, DisplayName and
            // ArrayEntityTypeName, both added before the counter moves. Within this script,
            // @typeId is reused to hold the NotificationMessageEntity Id.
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
declare @NotificationReadedInfoId int;

select @ObjectEntityTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'Object';
select @RootAdditionalEntityTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'RootAdditional';
select @StringTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'String';
select @IntTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'Int32';
select @DateTimeId = [Id] from [dbo].[EntityTypes] where [Name]=N'DateTime';
select @FileTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'File';
select @BooleanTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'Boolean';

declare @maxId int;

declare @propertyId int;
select @propertyId = MAX([Id]) + 1 from [dbo].[EntityProperties];
declare @typeId int;
select @typeId = MAX([Id]) + 1 from [dbo].[EntityTypes];
set @maxId = 0.5 * ((@propertyId + @typeId) + ABS(@propertyId - @typeId));
set @maxId = @maxId + 1;

-- создаем тип NotificationReadedInfo
if not exists(select 1 from [dbo].[EntityTypes] where [Name]=N'NotificationReadedInfo')
begin

	INSERT INTO [dbo].[EntityTypes]
			   ([Id]
			   ,[CreatedAt]
			   ,[DeletedAt]
			   ,[Name]
			   ,[ModifiedBy]
			   ,[ParentEntityTypeId]
			   ,[IsSimple]
			   ,[DeletedBy])
	values (@maxId, @date, null, N'NotificationReadedInfo', @user, @RootAdditionalEntityTypeId , 0, null);

    INSERT INTO [dbo].[TypeMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityTypeId])
     VALUES
           (N'DisplayName', @date, N'Состояние уведомления', @user, 0, @maxId)

	set @NotificationReadedInfoId = @maxId;
	set @maxId = @maxId + 1;

	INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) 
	VALUES (@maxId, @date, NULL, N'User', @user, 0, @StringTypeId, @NotificationReadedInfoId, NULL);

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
	VALUES (N'DisplayName', @date, @NotificationReadedInfoId, @maxId, N'Пользователь', @user, 0)

	set @maxId = @maxId + 1;

	INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) 
	VALUES (@maxId, @date, NULL, N'IsRead', @user, 0, @BooleanTypeId, @NotificationReadedInfoId, NULL);

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
	VALUES (N'DisplayName', @date, @NotificationReadedInfoId, @maxId, N'Прочитано', @user, 0)

	set @maxId = @maxId + 1;
end
else begin
	select @NotificationReadedInfoId = [Id] from [dbo].[EntityTypes] where [Name]=N'NotificationReadedInfo';
end

if not exists(select 1 from [dbo].[EntityTypes] where [Name]=N'NotificationMessageEntity')
begin
	INSERT INTO [dbo].[EntityTypes]
			   ([Id]
			   ,[CreatedAt]
			   ,[DeletedAt]
			   ,[Name]
			   ,[ModifiedBy]
			   ,[ParentEntityTypeId]
			   ,[IsSimple]
			   ,[DeletedBy])
	values (@maxId, @date, null, N'NotificationMessageEntity', @user, @ObjectEntityTypeId , 0, null);

    INSERT INTO [dbo].[TypeMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityTypeId])
     VALUES
           (N'DisplayName', @date, N'Уведомление', @user, 0, @maxId)

	set @typeId = @maxId;
	set @maxId = @maxId + 1;

	INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) 
	VALUES (@maxId, @date, NULL, N'Subject', @user, 0, @StringTypeId, @typeId, NULL);

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
	VALUES (N'DisplayName', @date, @typeId, @maxId, N'Заголовок', @user, 0)

	set @maxId = @maxId + 1;

	INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) 
	VALUES (@maxId, @date, NULL, N'BodyString', @user, 0, @StringTypeId, @typeId, NULL);

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
	VALUES (N'DisplayName', @date, @typeId, @maxId, N'Тело (строковое)', @user, 0)

	set @maxId = @maxId + 1;

	INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) 
	VALUES (@maxId, @date, NULL, N'BodyStream', @user, 0, @FileTypeId, @typeId, NULL);

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
	VALUES (N'DisplayName', @date, @typeId, @maxId, N'Тело (файл)', @user, 0)


	set @maxId = @maxId + 1;

	INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) 
	VALUES (@maxId, @date, NULL, N'Addressees', @user, 1, @NotificationReadedInfoId, @typeId, NULL);

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
	VALUES (N'DisplayName', @date, @typeId, @maxId, N'Адресаты', @user, 0)


    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
	VALUES (N'ArrayEntityTypeName', @date, @typeId, @maxId, N'NotificationReadedInfo', @user, 0)

	set @maxId = @maxId + 1;

	INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) 
	VALUES (@maxId, @date, NULL, N'Rule', @user, 0, @IntTypeId, @typeId, NULL);

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
	VALUES (N'DisplayName', @date, @typeId, @maxId, N'Правило', @user, 0)

	set @maxId = @maxId + 1;

	INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) 
	VALUES (@maxId, @date, NULL, N'Entity', @user, 0, @ObjectEntityTypeId, @typeId, NULL);

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
	VALUES (N'DisplayName', @date, @typeId, @maxId, N'Сущность', @user, 0)

	set @maxId = @maxId + 1;

	INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) 
	VALUES (@maxId, @date, NULL, N'Date', @user, 0, @DateTimeId, @typeId, NULL);

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
	VALUES (N'DisplayName', @date, @typeId, @maxId, N'Дата отправки', @user, 0)

	set @maxId = @maxId + 1;

	INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) 
	VALUES (@maxId, @date, NULL, N'IsUserNotification', @user, 0, @BooleanTypeId, @typeId, NULL);

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
	VALUES (N'DisplayName', @date, @typeId, @maxId, N'Пользовательское уведомление', @user, 0)

	set @maxId = @maxId + 1;

	

end

declare @modelVersion int;
select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];
INSERT INTO [dbo].[ModelDefinition] ([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) VALUES (DATEADD(ss,1,@date), @user, N'Добавление уведомлений', N'Dalritor', 5, 4, 1, @modelVersion);
go
");
        }
        
        /// <summary>
        /// Reverses the builder part of Up in the opposite order: first the foreign keys, then
        /// their indexes, then the table.
        /// </summary>
        public override void Down()
        {
            // The constraints go first so that no foreign key still depends on the index or the
            // table when those are removed.
            DropForeignKey("dbo.NotificationRules", "DataType_Id", "dbo.EntityTypes");
            DropForeignKey("dbo.NotificationRules", "BodyReport_UID", "dbo.Report");
            // Each index is named by the same single-column array that Index created in Up.
            DropIndex("dbo.NotificationRules", new[] { "DataType_Id" });
            DropIndex("dbo.NotificationRules", new[] { "BodyReport_UID" });
            // Dropping the table also discards every stored rule. No metadata rows or
            // ModelDefinition version are removed here.
            DropTable("dbo.NotificationRules");
        }
    }
}

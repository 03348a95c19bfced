/*
 * Everything runs in one SQL batch inside Up, and its T-SQL variables carry state from step to
 * step. It first reads the ids of three entity types and the String type, then checks each type
 * for an existing Tag property. Each missing property is inserted under the next free id along
 * with its metadata rows and its column, and the model version is raised when any property was
 * added. A custom tag is built from the Tags system setting. Tags are then copied from types to
 * the tables that point at them, so the type updates must run before the copies.
 */
namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class WriteTags : DbMigration
    {
        /// <summary>
        /// Adds a Tag property to UserProfile, UserProfileBranch and Desktop where it is missing,
        /// then stamps every metadata row with a module tag (Core for every live type but the
        /// Notification and Map ones). Down is empty, so neither step is undone.
        /// </summary>
        public override void Up()
        {
            // The first free id is the larger of the two tables' MAX(Id)+1, since
            // 0.5*((a+b)+|a-b|) equals max(a,b), plus one more. For example, 120 and 80 give
            // 0.5*(200+40)=120, then 121, so the properties added get 121, 122 and 123 in turn.
            // The custom tag removes each known name with its trailing semicolon and then bare, so
            // 'Core;Map;Toir' becomes 'Toir'. The trigger updates are chained: definitions by type
            // name, then parameters and actions from definitions, then action parameters from
            // actions. The profile and desktop updates go through sp_executesql, so the column
            // only has to exist when that statement runs.
            Sql(@"
declare @user nvarchar = N'q';
declare @date datetime2 = getdate();
declare @needPS bit = 0;

declare @UserProfileId int;
declare @UserProfileBranchId int;
declare @DesktopId int;
declare @StringTypeId int;

declare @UserProfileTagPropertyId int;
declare @UserProfileBranchTagPropertyId int;
declare @DesktopTagPropertyId int;

select @UserProfileId = [Id] from [dbo].[EntityTypes] where [Name]=N'UserProfile';
select @UserProfileBranchId = [Id] from [dbo].[EntityTypes] where [Name]=N'UserProfileBranch';
select @DesktopId = [Id] from [dbo].[EntityTypes] where [Name]=N'Desktop';

select @StringTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'String';

select @UserProfileTagPropertyId = [Id] from [dbo].[EntityProperties] where [Name]=N'Tag' and [DeclaringTypeId] = @UserProfileId;
select @UserProfileBranchTagPropertyId = [Id] from [dbo].[EntityProperties] where [Name]=N'Tag' and [DeclaringTypeId] = @UserProfileBranchId;
select @DesktopTagPropertyId = [Id] from [dbo].[EntityProperties] where [Name]=N'Tag' and [DeclaringTypeId] = @DesktopId;

declare @maxId int;
declare @modelVersion int;

declare @propertyId int;
select @propertyId = MAX([Id]) + 1 from [dbo].[EntityProperties];
declare @typeId int;
select @typeId = MAX([Id]) + 1 from [dbo].[EntityTypes];
set @maxId = 0.5 * ((@propertyId + @typeId) + ABS(@propertyId - @typeId));
set @maxId = @maxId + 1;

if (@UserProfileTagPropertyId is null)
begin 
    set @needPS = 1;

    insert into [dbo].[EntityProperties] (Id, ModifiedAt, DeletedAt, Name, ModifiedBy, IsArray, [PropertyTypeId], [DeclaringTypeId], [DeletedBy], [Tag])
    values (@maxId, @date, null, 'Tag', @user, 0, @StringTypeId, @UserProfileId, null , 'Core')
    
    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityPropertyId]
           ,[EntityTypeId]
           ,[Tag])
     VALUES
           ('DisplayName'
           ,@date
           ,N'Тэг'
           ,@user
           ,0
           ,@maxId
           ,@UserProfileId
           ,'Core')

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityPropertyId]
           ,[EntityTypeId]
           ,[Tag])
     VALUES
           ('MaxLength'
           ,@date
           ,N'400'
           ,@user
           ,0
           ,@maxId
           ,@UserProfileId
           ,'Core')

    ALTER TABLE [model].[UserProfile] ADD [Tag] [nvarchar](400)

    set @maxId = @maxId + 1;
end

if (@UserProfileBranchTagPropertyId is null)
begin 
    set @needPS = 1;

    insert into [dbo].[EntityProperties] (Id, ModifiedAt, DeletedAt, Name, ModifiedBy, IsArray, [PropertyTypeId], [DeclaringTypeId], [DeletedBy], [Tag])
    values (@maxId, @date, null, 'Tag', @user, 0, @StringTypeId, @UserProfileBranchId, null , 'Core')
    
    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityPropertyId]
           ,[EntityTypeId]
           ,[Tag])
     VALUES
           ('DisplayName'
           ,@date
           ,N'Тэг'
           ,@user
           ,0
           ,@maxId
           ,@UserProfileBranchId
           ,'Core')

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityPropertyId]
           ,[EntityTypeId]
           ,[Tag])
     VALUES
           ('MaxLength'
           ,@date
           ,N'400'
           ,@user
           ,0
           ,@maxId
           ,@UserProfileBranchId
           ,'Core')

    ALTER TABLE [model].[UserProfileBranch] ADD [Tag] [nvarchar](400)

    set @maxId = @maxId + 1;
end

if (@DesktopTagPropertyId is null)
begin 
    set @needPS = 1;

    insert into [dbo].[EntityProperties] (Id, ModifiedAt, DeletedAt, Name, ModifiedBy, IsArray, [PropertyTypeId], [DeclaringTypeId], [DeletedBy], [Tag])
    values (@maxId, @date, null, 'Tag', @user, 0, @StringTypeId, @DesktopId, null , 'Core')
    
    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityPropertyId]
           ,[EntityTypeId]
           ,[Tag])
     VALUES
           ('DisplayName'
           ,@date
           ,N'Тэг'
           ,@user
           ,0
           ,@maxId
           ,@DesktopId
           ,'Core')

    INSERT INTO [dbo].[PropertyMetaPropertyDefinitions]
           ([Name]
           ,[ModifiedAt]
           ,[Value]
           ,[ModifiedBy]
           ,[IsDeleted]
           ,[EntityPropertyId]
           ,[EntityTypeId]
           ,[Tag])
     VALUES
           ('MaxLength'
           ,@date
           ,N'400'
           ,@user
           ,0
           ,@maxId
           ,@DesktopId
           ,'Core')

    ALTER TABLE [model].[Desktop] ADD [Tag] [nvarchar](400)

    set @maxId = @maxId + 1;
end

if (@needPS = 1)
begin
    select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];

    INSERT INTO [dbo].[ModelDefinition] 
        ([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) 
        VALUES (DATEADD(ss,1,@date), @user, N'AddTagToDestopAndUserProfile', N'Core', 5, 7, 1, @modelVersion);
end

declare @tagsList nvarchar(400);
set @tagsList = (SELECT top 1 [Value] FROM [dbo].[SystemSettings] WHERE [Name] = 'Tags');

declare @customTag nvarchar(400);
set @customTag = Replace(@tagsList, 'Core;', '');
set @customTag = Replace(@customTag, 'Core', '');
set @customTag = Replace(@customTag, 'Notifications;', '');
set @customTag = Replace(@customTag, 'Notifications', '');
set @customTag = Replace(@customTag, 'Map;', '');
set @customTag = Replace(@customTag, 'Map', '');

-- ModelDefintion
update dbo.ModelDefinition set Project = @tagsList 

-- Core Types: every live type of this database but the Notification and Map ones
update et set Tag='Core' from dbo.EntityTypes as et
join dbo.EntityTypes as core on 
et.Name = core.Name
where core.DeletedAt is null
and not et.Name in ('NotificationReadedInfo', 'NotificationMessageEntity') and  not et.Name in ('BaseLayer', 'MapInfo', 'MapLayer', 'ObjectLayer', 'ObjectWithMap', 'RasterLayer', 'TilesLayer', 'VectorLayer', 'ScaleVisibility', 'GeoShape', 'Interval') 

-- Notification Types
update et set Tag='Notifications' from dbo.EntityTypes as et
where et.Name in ('NotificationReadedInfo', 'NotificationMessageEntity')

--Map Types
update et set Tag='Map' from dbo.EntityTypes as et
where et.Name in ('BaseLayer', 'MapInfo', 'MapLayer', 'ObjectLayer', 'ObjectWithMap', 'RasterLayer', 'TilesLayer', 'VectorLayer', 'ScaleVisibility', 'GeoShape', 'Interval') 

-- Toir Types
update et set Tag=@customTag from dbo.EntityTypes as et where Tag is null


--Properties
update p set Tag = et.Tag from dbo.EntityProperties as p
join dbo.EntityTypes as et on p.DeclaringTypeId = et.Id

--Type MetaProperties
update p set Tag = et.Tag from dbo.TypeMetaPropertyDefinitions as p
join dbo.EntityTypes as et on p.EntityTypeId = et.Id

--Property MetaProperties
update p set Tag = et.Tag from dbo.PropertyMetaPropertyDefinitions as p
join dbo.EntityTypes as et on p.EntityTypeId = et.Id

--Lists
update p set Tag = et.Tag from dbo.ListViewSettings as p
join dbo.EntityTypes as et on p.EntityTypeId = et.Id

-- Forms
update p set Tag = et.Tag from dbo.EditorForms as p
join dbo.EntityTypes as et on p.EntityTypeId = et.Id

-- Triggers
update p set Tag = et.Tag from dbo.TriggerDefinitions as p
join dbo.EntityTypes as et on p.EntityTypeName = et.Name

update p set Tag = et.Tag from dbo.TriggerParameters as p
join dbo.TriggerDefinitions as et on p.TriggerUID = et.UID

update p set Tag = et.Tag from dbo.TriggerActions as p
join dbo.TriggerDefinitions as et on p.TriggerUID = et.UID

update p set Tag = et.Tag from dbo.TriggerActionParameters as p
join dbo.TriggerActions as et on p.TriggerActionUID= et.UID

-- Notifications
update p set Tag = et.Tag from dbo.NotificationRules as p
join dbo.EntityTypes as et on p.DataType_Id = et.Id

-- Reports
update p set Tag = @customTag from dbo.Report as p


-- Profiles
IF EXISTS(SELECT 1 FROM sys.columns 
          WHERE Name = N'Tag'
          AND Object_ID = Object_ID(N'model.UserProfile'))
BEGIN
	exec sp_executesql N'update p set Tag = @tag from model.UserProfile as p', N'@tag nvarchar(400)', @tag = @tagsList
END

IF EXISTS(SELECT 1 FROM sys.columns 
          WHERE Name = N'Tag'
          AND Object_ID = Object_ID(N'model.UserProfileBranch'))
BEGIN
    exec sp_executesql N'update p set Tag = @tag from model.UserProfileBranch as p', N'@tag nvarchar(400)', @tag = @tagsList
END

-- Desktops
IF EXISTS(SELECT 1 FROM sys.columns 
          WHERE Name = N'Tag'
          AND Object_ID = Object_ID(N'model.Desktop'))
BEGIN
    exec sp_executesql N'update p set Tag = @tag from model.Desktop as p', N'@tag nvarchar(400)', @tag = @customTag
END

GO");
        }
        
        /// <summary>
        /// Reverting keeps the added properties, columns and tags. A later Up finds the Tag
        /// properties, skips the inserts and the version bump, and only stamps the tags again.
        /// </summary>
        public override void Down()
        {
        }
    }
}

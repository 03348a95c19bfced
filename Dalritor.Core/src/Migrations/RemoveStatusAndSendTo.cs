namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class RemoveStatusAndSendTo : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            Sql(@"
declare @user nvarchar = N'q';

declare @date datetime2 = getdate();

update dbo.EntityProperties set DeletedAt = @date, DeletedBy = @user where (Name = 'Status' or Name = 'SendTo') and DeclaringTypeId = 32

insert dbo.PropertyMetaPropertyDefinitions (Name, ModifiedAt, ModifiedBy, IsDeleted, EntityPropertyId, EntityTypeId)
select distinct Name, @date, @user, 1, EntityPropertyId, EntityTypeId from dbo.PropertyMetaPropertyDefinitions as p where p.EntityPropertyId = 10035 or p.EntityPropertyId = 10038

update dbo.EntityTypes set DeletedAt = @date, DeletedBy=@user where Name = 'EntityStatus'
insert dbo.TypeMetaPropertyDefinitions (Name, ModifiedAt, ModifiedBy, IsDeleted, EntityTypeId)
select distinct Name, @date, @user, 1,  EntityTypeId from dbo.TypeMetaPropertyDefinitions as p where p.EntityTypeId = 10025

declare @modelVersion int;
select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];

insert into dbo.ModelDefinition (ModifiedAt, ModifiedBy, Description, Project, MajorVersion, MinorVersion, NeedPS, Version) values (@date, @user, N'Удаление SendTo и Status', 'Dalritor', 5, 1, 1, @modelVersion)
go
ALTER PROCEDURE [dbo].[WriteLogRecord]
		(
			@userSid uniqueidentifier,
			@messageText nvarchar(250)
		)
	AS
		---- Для тестирования
		--declare @userSid	uniqueidentifier = '00000000-0000-0000-0000-000000000000'
		--declare @messageText nvarchar(250) = 'Test'

		declare @currentDateTime datetime = getdate()

		-- Формирование и запись в лог данных об ошибке.
		insert into [model].[Log]
			([UID]
			,[DateTime]
			,[Description]
			,[Action]
			,[Entity]
			,[EntityTypeName]
			,[CreatedBy]
			,[ModifiedBy]
			,[ModifiedAt]
			,[Name]
			,[EntityTypeId]
			,[CreatedAt]
			,[LoggedBy]
			,[Izobrazhenie_elementov_Persistent])
		VALUES 
			(
				newid(),			--	[UID]
				@currentDateTime,	-- [DateTime]
				@messageText,		-- [Description]
				15,					-- [Action]
				NULL,				-- [Entity]
				'Log',				-- [EntityTypeName]
				(select [UserName] from [model].[SysUser] where [UID] = @userSid),  -- [CreatedBy]
				(select [UserName] from [model].[SysUser] where [UID] = @userSid),  -- [ModifiedBy]
				@currentDateTime,	-- [ModifiedAt]
				NULL,				-- [Name]
				isnull((select top(1) [EntityTypeId] from [model].[Log]), 94),		--[EntityTypeId]
				@currentDateTime,	-- [CreatedAt]
				@userSid,			-- [LoggedBy]
				NULL				-- [Izobrazhenie_elementov_Persistent]
			)
GO
");
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201612191658246_RemoveStatusAndSendTo"; }
        }
        
        private readonly System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(RemoveStatusAndSendTo));
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}

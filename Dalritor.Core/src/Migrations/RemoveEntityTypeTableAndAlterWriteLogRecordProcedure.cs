namespace Dalritor.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class RemoveEntityTypeTableAndAlterWriteLogRecordProcedure : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveEntityTypeTableAndAlterWriteLogRecordProcedure));

        string IMigrationMetadata.Id
        {
            get { return "201702160750217_RemoveEntityTypeTableAndAlterWriteLogRecordProcedure"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            Sql(@"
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
			,[LoggedBy])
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
				@userSid			-- [LoggedBy]
			)
GO
");
        }
        
        public override void Down()
        {
        }
    }
}

namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class ChangeTextBaseTypeToString : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            Sql(@"
declare @user nvarchar = N'q';
declare @date datetime2 = getdate();

declare @TextTypeId int;
declare @TextBaseTypeId int;
declare @StringTypeId int;

select @TextTypeId = [Id], 
	   @TextBaseTypeId = [ParentEntityTypeId] 
from [dbo].[EntityTypes] where [Name]= N'Text';
select @StringTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'String';

if (@TextBaseTypeId IS NULL OR @TextBaseTypeId != @StringTypeId)
begin
	-- Меняем базовый тип у Text на String
	UPDATE [dbo].[EntityTypes]
    SET [ParentEntityTypeId] = @StringTypeId
    WHERE [Id] = @TextTypeId;

	-- чтобы был nvarchar(MAX), метасвойство MaxLength ставим в 0
	declare @maxLengthMetaPropertyName nvarchar(100) = N'MaxLength';
	if not exists(select 1 from [dbo].[TypeMetaPropertyDefinitions] where [Name] = @maxLengthMetaPropertyName and [EntityTypeId] = @TextTypeId)
	begin
		INSERT INTO [dbo].[TypeMetaPropertyDefinitions] ([Name], [ModifiedAt], [Value], [ModifiedBy], [IsDeleted], [EntityTypeId]) 
		VALUES (@maxLengthMetaPropertyName, @date, 0, @user, 0, @TextTypeId);
	end
	else
	begin
		UPDATE [dbo].[TypeMetaPropertyDefinitions]
		SET [ModifiedAt] = @date
			,[Value] = 0
			,[ModifiedBy] = @user
			,[IsDeleted] = 0
		WHERE [Name] = @maxLengthMetaPropertyName AND [EntityTypeId] = @TextTypeId;
	end

	declare @modelVersion int;
	select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];
	INSERT INTO [dbo].[ModelDefinition] ([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) VALUES (DATEADD(ss,1,@date), @user, N'Изменение базового типа у Text на String', N'Dalritor', 5, 2, 1, @modelVersion);

end
go
");
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201702021116469_ChangeTextBaseTypeToString"; }
        }
        
        private readonly System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(ChangeTextBaseTypeToString));
        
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

namespace Dalritor.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class RemoveOldReportParametersFornAndOldTypes : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveOldReportParametersFornAndOldTypes));

        string IMigrationMetadata.Id
        {
            get { return "201702161027374_RemoveOldReportParametersFornAndOldTypes"; }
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
            DropColumn("dbo.Report", "CustomParametersForm");
            Sql(@"
delete from dbo.EntityProperties where PropertyTypeId in (select Id from dbo.EntityTypes where Name in ('Byte[]','Picture','FileInfo'))
delete from dbo.EntityTypes where Name in ('Byte[]','Picture','FileInfo')

declare @modelVersion int;
declare @user nvarchar = N'q';
declare @date datetime2 = getdate();
select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];
INSERT INTO [dbo].[ModelDefinition] 
([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) 
VALUES (DATEADD(ss,1,@date), @user, N'Удаление LargеObject-типов и их зависимостей', N'Dalritor', 5, 2, 1, @modelVersion);
GO
");
        }
        
        public override void Down()
        {
            AddColumn("dbo.Report", "CustomParametersForm", c => c.String(unicode: false, storeType: "xml"));
        }
    }
}

namespace Dalritor.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class ModifyReportCommands : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyReportCommands));
        
        string IMigrationMetadata.Id
        {
            get { return "201705111016145_ModifyReportCommands"; }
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
UPDATE [dbo].[CommandDescriptionSet]
   SET [DisplayName] = N'Шаблоны отчетов'
 WHERE [Name] = 'ManageReports'

GO
");
        }
        
        public override void Down()
        {
        }
    }
}

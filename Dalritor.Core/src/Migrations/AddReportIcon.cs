namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddReportIcon : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AddColumn("dbo.Report", "IconId", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Report", "IconId");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201702061443306_AddReportIcon"; }
        }
        
        private readonly System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddReportIcon));
        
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

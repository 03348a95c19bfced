namespace Dalritor.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddReportFile : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddReportFile));
        
        string IMigrationMetadata.Id
        {
            get { return "201707040714073_AddReportFile"; }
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
            CreateTable(
                "dbo.ReportFile",
                c => new
                    {

                        UID = c.Guid(nullable: false),
                        Owner_UID = c.Guid(nullable: false),
                        Created = c.DateTime(nullable: false, precision: 7),
                        Attachment_Id = c.String(nullable: false, maxLength: 20),
                        Version = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.UID)
                .ForeignKey("dbo.File", t => t.Attachment_Id)
                .Index(t => t.Attachment_Id);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ReportFile", "Attachment_Id", "dbo.File");
            DropIndex("dbo.ReportFile", new[] { "Attachment_Id" });
            DropTable("dbo.ReportFile");
        }
    }
}

namespace Dalritor.Core.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class NewTriggersAndAdditionalTagsAndNewQueue : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(NewTriggersAndAdditionalTagsAndNewQueue));
        
        string IMigrationMetadata.Id
        {
            get { return "201707061421552_NewTriggersAndAdditionalTagsAndNewQueue"; }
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
                "dbo.EntityNotificationQueueElements",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        EntityUID = c.Guid(nullable: false),
                        ChangedByUID = c.Guid(nullable: false),
                        EntityAction = c.String(nullable: false, maxLength: 100),
                        RegisteredAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.TriggerActionParameters",
                c => new
                    {
                        TriggerActionUID = c.Guid(nullable: false),
                        Type = c.String(nullable: false, maxLength: 128),
                        ModifiedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Value = c.String(nullable: false),
                        Group = c.String(nullable: false, maxLength: 50),
                        Encrypted = c.Boolean(nullable: false),
                        Description = c.String(maxLength: 400),
                    })
                .PrimaryKey(t => new { t.TriggerActionUID, t.Type, t.ModifiedAt })
                .ForeignKey("dbo.TriggerActions", t => t.TriggerActionUID)
                .Index(t => t.TriggerActionUID);
            
            CreateTable(
                "dbo.TriggerActions",
                c => new
                    {
                        UID = c.Guid(nullable: false),
                        TriggerUID = c.Guid(nullable: false),
                        Action = c.String(nullable: false),
                        AssemblyQualifiedName = c.String(nullable: false),
                        CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ModifiedAt = c.DateTime(precision: 7, storeType: "datetime2"),
                        Group = c.String(maxLength: 50),
                        Description = c.String(maxLength: 400),
                    })
                .PrimaryKey(t => t.UID)
                .ForeignKey("dbo.TriggerDefinitions", t => t.TriggerUID)
                .Index(t => t.TriggerUID);
            
            CreateTable(
                "dbo.TriggerDefinitions",
                c => new
                    {
                        UID = c.Guid(nullable: false),
                        Name = c.String(nullable: false, maxLength: 100),
                        Type = c.String(nullable: false),
                        AssemblyQualifiedName = c.String(nullable: false),
                        CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ModifiedAt = c.DateTime(precision: 7, storeType: "datetime2"),
                        Group = c.String(maxLength: 50),
                        Description = c.String(maxLength: 400),
                    })
                .PrimaryKey(t => t.UID);
            
            CreateTable(
                "dbo.TriggerParameters",
                c => new
                    {
                        TriggerUID = c.Guid(nullable: false),
                        Type = c.String(nullable: false, maxLength: 128),
                        ModifiedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Value = c.String(nullable: false),
                        Group = c.String(nullable: false, maxLength: 50),
                        Encrypted = c.Boolean(nullable: false),
                        Description = c.String(maxLength: 400),
                    })
                .PrimaryKey(t => new { t.TriggerUID, t.Type, t.ModifiedAt })
                .ForeignKey("dbo.TriggerDefinitions", t => t.TriggerUID)
                .Index(t => t.TriggerUID);
            
            AddColumn("dbo.Report", "IsDeleted", c => c.Boolean(nullable: false));
            AlterColumn("dbo.ModelDefinition", "Project", c => c.String(nullable: true, maxLength: 400));
            DropColumn("dbo.Report", "DeletedAt");
            DropColumn("dbo.Report", "DeletedBy");
            DropTable("dbo.Triggers");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.Triggers",
                c => new
                    {
                        UID = c.Guid(nullable: false),
                        Notification = c.String(nullable: false),
                        Action = c.String(nullable: false),
                        CreatedBy = c.String(nullable: false, maxLength: 50),
                        CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ModifiedBy = c.String(nullable: false, maxLength: 50),
                        ModifiedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.UID);
            
            AddColumn("dbo.Report", "DeletedBy", c => c.String(maxLength: 50));
            AddColumn("dbo.Report", "DeletedAt", c => c.DateTime(precision: 7, storeType: "datetime2"));
            DropForeignKey("dbo.TriggerParameters", "TriggerUID", "dbo.TriggerDefinitions");
            DropForeignKey("dbo.TriggerActions", "TriggerUID", "dbo.TriggerDefinitions");
            DropForeignKey("dbo.TriggerActionParameters", "TriggerActionUID", "dbo.TriggerActions");
            DropIndex("dbo.TriggerParameters", new[] { "TriggerUID" });
            DropIndex("dbo.TriggerActions", new[] { "TriggerUID" });
            DropIndex("dbo.TriggerActionParameters", new[] { "TriggerActionUID" });
            DropColumn("dbo.Report", "IsDeleted");
            DropTable("dbo.TriggerParameters");
            DropTable("dbo.TriggerDefinitions");
            DropTable("dbo.TriggerActions");
            DropTable("dbo.TriggerActionParameters");
            DropTable("dbo.EntityNotificationQueueElements");
            AlterColumn("dbo.ModelDefinition", "Project", c => c.String(nullable: true, maxLength: 50));
        }
    }
}

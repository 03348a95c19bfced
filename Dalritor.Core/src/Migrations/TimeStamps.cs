namespace Dalritor.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class TimeStamps : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.ModelDefinition",
                c => new
                    {
                        ModifiedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Name = c.String(nullable: false, maxLength: 50),
                        Version = c.String(),
                        CreatedBy = c.String(maxLength: 50),
                        CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Timestamp = c.Int(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ModifiedAt);
            
            CreateTable(
                "dbo.EntityTypes",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        ModifiedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Name = c.String(nullable: false, maxLength: 50),
                        NameSpace = c.String(nullable: false, maxLength: 50),
                        Abstract = c.Boolean(nullable: false),
                        ParentEntityTypeId = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.EntityTypes", t => t.ParentEntityTypeId)
                .Index(t => t.ParentEntityTypeId);
            
            CreateTable(
                "dbo.TypeMetaPropertyDefinitions",
                c => new
                    {
                        Name = c.String(nullable: false, maxLength: 50),
                        ModifiedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Value = c.String(),
                        MappedObject = c.String(nullable: false, maxLength: 50),
                        IsAttribute = c.Boolean(nullable: false),
                        EntityTypeId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Name, t.ModifiedAt })
                .ForeignKey("dbo.EntityTypes", t => t.EntityTypeId, cascadeDelete: true)
                .Index(t => t.EntityTypeId);
            
            CreateTable(
                "dbo.EntityProperties",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        ModifiedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Name = c.String(nullable: false, maxLength: 50),
                        DbName = c.String(nullable: false, maxLength: 50),
                        Required = c.Boolean(nullable: false),
                        Unique = c.Boolean(nullable: false),
                        PropertyTypeId = c.Int(),
                        DeclaringTypeId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.EntityTypes", t => t.PropertyTypeId)
                .ForeignKey("dbo.EntityTypes", t => t.DeclaringTypeId, cascadeDelete: true)
                .Index(t => t.PropertyTypeId)
                .Index(t => t.DeclaringTypeId);
            
            CreateTable(
                "dbo.PropertyMetaPropertyDefinitions",
                c => new
                    {
                        Name = c.String(nullable: false, maxLength: 50),
                        ModifiedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Value = c.String(),
                        MappedObject = c.String(nullable: false, maxLength: 50),
                        IsAttribute = c.Boolean(nullable: false),
                        EntityTypeId = c.Int(),
                        EntityPropertyId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Name, t.ModifiedAt })
                .ForeignKey("dbo.EntityTypes", t => t.EntityTypeId)
                .ForeignKey("dbo.EntityProperties", t => t.EntityPropertyId, cascadeDelete: true)
                .Index(t => t.EntityTypeId)
                .Index(t => t.EntityPropertyId);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.EntityProperties", "DeclaringTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.EntityProperties", "PropertyTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityPropertyId", "dbo.EntityProperties");
            DropForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.EntityTypes", "ParentEntityTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.TypeMetaPropertyDefinitions", "EntityTypeId", "dbo.EntityTypes");
            DropIndex("dbo.PropertyMetaPropertyDefinitions", new[] { "EntityPropertyId" });
            DropIndex("dbo.PropertyMetaPropertyDefinitions", new[] { "EntityTypeId" });
            DropIndex("dbo.EntityProperties", new[] { "DeclaringTypeId" });
            DropIndex("dbo.EntityProperties", new[] { "PropertyTypeId" });
            DropIndex("dbo.TypeMetaPropertyDefinitions", new[] { "EntityTypeId" });
            DropIndex("dbo.EntityTypes", new[] { "ParentEntityTypeId" });
            DropTable("dbo.PropertyMetaPropertyDefinitions");
            DropTable("dbo.EntityProperties");
            DropTable("dbo.TypeMetaPropertyDefinitions");
            DropTable("dbo.EntityTypes");
            DropTable("dbo.ModelDefinition");
        }
    }
    
    partial class TimeStamps : IMigrationMetadata
    {
        string IMigrationMetadata.Id
        {
            get { return "201610121556367_TimeStamps"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(TimeStamps));

    }
}

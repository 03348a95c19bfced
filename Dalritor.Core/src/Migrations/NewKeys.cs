namespace Dalritor.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class NewKeys : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(NewKeys));
        
        string IMigrationMetadata.Id
        {
            get { return "201610181026563_NewKeys"; }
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
            DropForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityTypeId", "dbo.EntityTypes");
            DropIndex("dbo.PropertyMetaPropertyDefinitions", new[] { "EntityTypeId" });
            DropPrimaryKey("dbo.PropertyMetaPropertyDefinitions");
            DropPrimaryKey("dbo.TypeMetaPropertyDefinitions");
            AddColumn("dbo.PropertyMetaPropertyDefinitions", "EntityType_Id", c => c.Int(nullable: false));
            AlterColumn("dbo.PropertyMetaPropertyDefinitions", "EntityTypeId", c => c.Int(nullable: false));
            AddPrimaryKey("dbo.PropertyMetaPropertyDefinitions", new[] { "Name", "ModifiedAt", "EntityTypeId", "EntityPropertyId" });
            AddPrimaryKey("dbo.TypeMetaPropertyDefinitions", new[] { "Name", "ModifiedAt", "EntityTypeId" });
            CreateIndex("dbo.PropertyMetaPropertyDefinitions", "EntityType_Id");
            AddForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityType_Id", "dbo.EntityTypes", "Id");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityType_Id", "dbo.EntityTypes");
            DropIndex("dbo.PropertyMetaPropertyDefinitions", new[] { "EntityType_Id" });
            DropPrimaryKey("dbo.TypeMetaPropertyDefinitions");
            DropPrimaryKey("dbo.PropertyMetaPropertyDefinitions");
            AlterColumn("dbo.PropertyMetaPropertyDefinitions", "EntityTypeId", c => c.Int());
            DropColumn("dbo.PropertyMetaPropertyDefinitions", "EntityType_Id");
            AddPrimaryKey("dbo.TypeMetaPropertyDefinitions", new[] { "Name", "ModifiedAt" });
            AddPrimaryKey("dbo.PropertyMetaPropertyDefinitions", new[] { "Name", "ModifiedAt" });
            CreateIndex("dbo.PropertyMetaPropertyDefinitions", "EntityTypeId");
            AddForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityTypeId", "dbo.EntityTypes", "Id");
        }
    }
}

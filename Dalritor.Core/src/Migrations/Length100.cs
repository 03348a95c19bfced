namespace Dalritor.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class Length100 : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Length100));
        
        string IMigrationMetadata.Id
        {
            get { return "201610180919053_Length100"; }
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
            DropPrimaryKey("dbo.PropertyMetaPropertyDefinitions");
            DropPrimaryKey("dbo.TypeMetaPropertyDefinitions");
            AlterColumn("dbo.EntityProperties", "Name", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("dbo.PropertyMetaPropertyDefinitions", "Name", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("dbo.EntityTypes", "Name", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("dbo.TypeMetaPropertyDefinitions", "Name", c => c.String(nullable: false, maxLength: 100));
            AddPrimaryKey("dbo.PropertyMetaPropertyDefinitions", new[] { "Name", "ModifiedAt" });
            AddPrimaryKey("dbo.TypeMetaPropertyDefinitions", new[] { "Name", "ModifiedAt" });
        }
        
        public override void Down()
        {
            DropPrimaryKey("dbo.TypeMetaPropertyDefinitions");
            DropPrimaryKey("dbo.PropertyMetaPropertyDefinitions");
            AlterColumn("dbo.TypeMetaPropertyDefinitions", "Name", c => c.String(nullable: false, maxLength: 50));
            AlterColumn("dbo.EntityTypes", "Name", c => c.String(nullable: false, maxLength: 50));
            AlterColumn("dbo.PropertyMetaPropertyDefinitions", "Name", c => c.String(nullable: false, maxLength: 50));
            AlterColumn("dbo.EntityProperties", "Name", c => c.String(nullable: false, maxLength: 50));
            AddPrimaryKey("dbo.TypeMetaPropertyDefinitions", new[] { "Name", "ModifiedAt" });
            AddPrimaryKey("dbo.PropertyMetaPropertyDefinitions", new[] { "Name", "ModifiedAt" });
        }
    }
}

namespace Dalritor.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddTagToMetaProperties : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTagToMetaProperties));
        
        string IMigrationMetadata.Id
        {
            get { return "201707051503035_AddTagToMetaProperties"; }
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
            AddColumn("dbo.PropertyMetaPropertyDefinitions", "Tag", c => c.String(maxLength: 400));
            AddColumn("dbo.TypeMetaPropertyDefinitions", "Tag", c => c.String(maxLength: 400));
        }
        
        public override void Down()
        {
            DropColumn("dbo.TypeMetaPropertyDefinitions", "Tag");
            DropColumn("dbo.PropertyMetaPropertyDefinitions", "Tag");
        }
    }
}

namespace Dalritor.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class ModelFix : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModelFix));
        
        string IMigrationMetadata.Id
        {
            get { return "201610131531245_ModelFix"; }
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
            AlterColumn(
                "dbo.EntityTypes",
                "DeletedAt",
                c => c.DateTime(precision: 7, storeType: "datetime2"));
            AlterColumn(
                "dbo.EntityProperties",
                "DeletedAt",
                c => c.DateTime(precision: 7, storeType: "datetime2"));
            DropColumn("dbo.EntityTypes", "IsDeleted");
            DropColumn("dbo.EntityProperties", "IsDeleted");
        }
        
        public override void Down()
        {
            AddColumn("dbo.EntityProperties", "IsDeleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.EntityTypes", "IsDeleted", c => c.Boolean(nullable: false));
            AlterColumn("dbo.EntityProperties", "DeletedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            AlterColumn("dbo.EntityTypes", "DeletedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
        }
    }
}

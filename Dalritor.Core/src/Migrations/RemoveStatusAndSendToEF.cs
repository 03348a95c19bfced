namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class RemoveStatusAndSendToEF : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            DropColumn("dbo.LargeObjects", "SendTo");
            DropColumn("dbo.SecurityRight", "SendTo");
            DropColumn("dbo.SecurityRightEntities", "SendTo");
            DropColumn("dbo.SysUserSettings", "SendTo");
        }
        
        public override void Down()
        {
            AddColumn("dbo.SysUserSettings", "SendTo", c => c.String(maxLength: 1000));
            AddColumn("dbo.SecurityRightEntities", "SendTo", c => c.String(maxLength: 1000));
            AddColumn("dbo.SecurityRight", "SendTo", c => c.String(maxLength: 1000));
            AddColumn("dbo.LargeObjects", "SendTo", c => c.String(maxLength: 1000));
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201612192017368_RemoveStatusAndSendToEF"; }
        }
        
        private readonly System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(RemoveStatusAndSendToEF));
        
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

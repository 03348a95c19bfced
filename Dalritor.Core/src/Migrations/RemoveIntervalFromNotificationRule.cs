namespace Dalritor.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class RemoveIntervalFromNotificationRule : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveIntervalFromNotificationRule));
        
        string IMigrationMetadata.Id
        {
            get { return "201704190823171_RemoveIntervalFromNotificationRule"; }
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
            DropColumn("dbo.NotificationRules", "ResendInterval");
        }
        
        public override void Down()
        {
            AddColumn("dbo.NotificationRules", "ResendInterval", c => c.Time(nullable: false, precision: 7));
        }
    }
}

namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class DeleteIsPredefined : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            Sql(@"delete from dbo.PropertyMetaPropertyDefinitions where Name = 'IsPredefined'
                  delete from dbo.TypeMetaPropertyDefinitions where Name = 'IsPredefined'");
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201702061217517_DeleteIsPredefined"; }
        }
        
        private readonly System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(DeleteIsPredefined));
        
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

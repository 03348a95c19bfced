namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class DeleteShowGridPreviewCmdSecurityObjects : DbMigration
    {
        public override void Up()
        {
            Sql("DELETE FROM dbo.SecurityRight WHERE SOID = 'ExportCommand'");
        }
        
        public override void Down()
        {
            
        }
    }
}

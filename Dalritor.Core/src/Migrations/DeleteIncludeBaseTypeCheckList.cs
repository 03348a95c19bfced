/*
 * Deletes every TypeMetaPropertyDefinitions row named IncludeBaseTypeCheckList; Down restores
 * nothing.
 */
namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class DeleteIncludeBaseTypeCheckList : DbMigration
    {
        public override void Up()
        {
            // With no matching row nothing is deleted and no error is raised.
            Sql("Delete from dbo.[TypeMetaPropertyDefinitions] where Name = 'IncludeBaseTypeCheckList'");
        }
        
        public override void Down()
        {
        }
    }
}

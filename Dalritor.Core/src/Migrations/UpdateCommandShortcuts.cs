/*
 * Assigns keyboard shortcuts to three existing commands by Name; Down keeps them.
 */
namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class UpdateCommandShortcuts : DbMigration
    {
        public override void Up()
        {
            // Each update matches Name exactly, so a missing command is left alone; with no 'Edit'
            // row, Ctrl+E is assigned to nothing.
            Sql("UPDATE [dbo].[CommandDescriptionSet] SET [Shortcut] = 'Ctrl+E' WHERE [Name]='Edit'");
            Sql("UPDATE [dbo].[CommandDescriptionSet] SET [Shortcut] = 'Ctrl+Shift+E' WHERE [Name]='View'");
            Sql("UPDATE [dbo].[CommandDescriptionSet] SET [Shortcut] = 'Ctrl+Shift+S' WHERE [Name]='SaveAll'");
        }
        
        public override void Down()
        {
        }
    }
}

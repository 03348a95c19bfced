/*
 * Rewrites the stored markup of every EditorForms row so top-aligned labels become center-aligned;
 * Down leaves them centered.
 */
namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class EditorFormsFixLabelVerticalAlign : DbMigration
    {
        public override void Up()
        {
            // REPLACE works on raw text, so every occurrence changes, rows without it stay as they
            // are, and doubled quotes are the verbatim-string escape for one quote.
            Sql(@"UPDATE [dbo].[EditorForms] 
SET [EditorFormString] = REPLACE(EditorFormString, 'LabelVerticalAlignment=""Top""', 'LabelVerticalAlignment=""Center""')");
        }
        
        public override void Down()
        {
        }
    }
}

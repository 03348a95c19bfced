/*
 * Sets the hint header of the DocumentControl_Wpf command; a database without that command stays
 * unchanged, and Down reverts nothing.
 */
namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class UpdateDocumentsCommand : DbMigration
    {
        public override void Up()
        {
            Sql("UPDATE [dbo].[CommandDescriptionSet] SET [HintHeader] = N'Список документов' WHERE[Name] = 'DocumentControl_Wpf'");
        }
        
        public override void Down()
        {
        }
    }
}

/*
 * Renames the CreateNewVersion command to EditFile and replaces its display name and hint texts;
 * Down does not rename it back.
 */
namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class UpdateCreateNewVersionCommand : DbMigration
    {
        public override void Up()
        {
            // The statement changes the very Name it matches on, so a second run finds no
            // CreateNewVersion row and updates nothing.
            Sql(@"
                UPDATE [dbo].[CommandDescriptionSet]
                   SET [Name] = 'EditFile'
                      ,[DisplayName] = N'Редактировать файл'
                      ,[HintHeader] = N'Редактировать файл'
                      ,[HintDescription] = N'Редактирование файла'
                 WHERE[Name] = 'CreateNewVersion'
            ");
            
        }
        
        public override void Down()
        {
        }
    }
}

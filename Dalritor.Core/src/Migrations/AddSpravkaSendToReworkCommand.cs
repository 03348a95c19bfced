/*
 * Adds one command description row named flexible_spravka_send_to_rework to CommandDescriptionSet
 * on the way up and deletes it by that name on the way down.
 */
namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddSpravkaSendToReworkCommand : DbMigration
    {
        /// <summary>
        /// Inserts only when that name is not yet present and both the TOiR page and the
        /// TOiR_Certificate category already exist, so a rerun adds no duplicate and a database
        /// lacking either parent row gets nothing; ButtonType is 0, Order 2, Place 1, and most
        /// optional display fields stay NULL.
        /// </summary>
        public override void Up()
        {
            Sql(@"
IF NOT EXISTS(SELECT * FROM [dbo].[CommandDescriptionSet] WHERE [Name]=N'flexible_spravka_send_to_rework')
   AND EXISTS(SELECT * FROM [dbo].[CommandPageSet] WHERE [Name]=N'TOiR')
   AND EXISTS(SELECT * FROM [dbo].[CommandCategorySet] WHERE [Name]=N'TOiR_Certificate')
BEGIN
	INSERT INTO [dbo].[CommandDescriptionSet]
			   ([Name]
			   ,[DisplayName]
			   ,[IconName]
			   ,[UseLargeIcon]
			   ,[ShowLabel]
			   ,[ButtonType]
			   ,[Shortcut]
			   ,[HintHeader]
			   ,[HintDescription]
			   ,[HintImage]
			   ,[HintInfo]
			   ,[Order]
			   ,[CommandPath_Name]
			   ,[CommandPage_Name]
			   ,[CommandCategory_Name]
			   ,[Place])
		 VALUES
			   (N'flexible_spravka_send_to_rework'
			   ,N'Вернуть справку'
			   ,N'Komanda-otpravit-spravku-na-dorabotku'
			   ,NULL
			   ,NULL
			   ,0
			   ,NULL
			   ,N'Вернуть справку о налете'
			   ,N'Возвращает справку о наработке на доработку в мобильное приложение'
			   ,NULL
			   ,NULL
			   ,2
			   ,NULL
			   ,N'TOiR'
			   ,N'TOiR_Certificate'
			   ,1)
END
GO
");
        }
        
        /// <summary>
        /// Matches on Name alone, so the row goes even if it existed before Up ran.
        /// </summary>
        public override void Down()
        {
            Sql(@"
DELETE FROM [dbo].[CommandDescriptionSet] WHERE [Name]='flexible_spravka_send_to_rework';
GO
");
        }
    }
}

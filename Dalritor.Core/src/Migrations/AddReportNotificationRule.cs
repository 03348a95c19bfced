namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddReportNotificationRule : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.NotificationQueue", "Kind", c => c.Int(nullable: false, defaultValue: 0));

            Sql(@"IF(NOT EXISTS(SELECT NULL FROM dbo.NotificationRules WHERE UID = '00000000-0000-0000-0000-000000000001'))
BEGIN
	INSERT INTO [dbo].[NotificationRules]
           ([Name]
           ,[Description]
           ,[AddressExpression]
           ,[EnabledForAllChildTypes]
           ,[ChildTypes]
           ,[Enabled]
           ,[ConditionExpression]
           ,[SendEmail]
           ,[SchedulerInfo]
           ,[SubjectExpression]
           ,[BodyExpression]
           ,[ReportParameters]
           ,[Color]
           ,[CreatedBy]
           ,[CreatedAt]
           ,[ModifiedBy]
           ,[ModifiedAt]
           ,[IsDeleted]
           ,[BodyReport_UID]
           ,[DataType_Id]
           ,[UID]
           ,[Tag])
		VALUES
           (N'Уведомление о завершении генерации отчета'
           ,N'После генерации отчета, отчет сохраняется и посылается уведомление об его готовности для просмотра'
           ,'CreateArray(IsActive, ~SysUser)' -- address
           ,1
           ,NULL
           ,1
           ,'True'
           ,0
           ,NULL -- sheduleinfo
           ,N'""Успешное окончание формирование отчета""' -- 'subjectexpr'
           , N'StringConcatWithDelimeter(StringConcatWithDelimeter(""Генерация отчета"", Name, "" ""), ""успешно завершена."", "" "")'-- 'bodyexpr'
           , NULL
           , NULL
           , '00000000-0000-0000-0000-000000000000'-- Администратор
           , getdate()
           , '00000000-0000-0000-0000-000000000000'
           , getdate()
           , 0
           , NULL
           , 32
           , '00000000-0000-0000-0000-000000000001'
           , 'Core;Notifications;Map;Toir;Seldalia;Landaza;Prime;Demo')

    END;
           ");
        }
        
        public override void Down()
        {
            DropColumn("dbo.NotificationQueue", "Kind");
        }
    }
}

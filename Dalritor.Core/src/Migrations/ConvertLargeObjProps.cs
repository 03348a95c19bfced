namespace Dalritor.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class ConvertLargeObjProps : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ConvertLargeObjProps));

        string IMigrationMetadata.Id
        {
            get { return "201702071245412_ConvertLargeObjProps"; }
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
            Sql(@"
SET XACT_ABORT ON;
BEGIN TRANSACTION;

declare @user nvarchar = N'q';
declare @date datetime2 = getdate();

declare @bytesTypeName nvarchar(100) = N'Byte[]';
declare @fileInfoTypeName nvarchar(100) = N'FileInfo';
declare @pictureTypeName nvarchar(100) = N'Picture';
declare @newFileTypeName nvarchar(100) = N'File';
declare @newFileTypeId int;

select @newFileTypeId = [Id] from [dbo].[EntityTypes] where [Name] = @newFileTypeName;

CREATE TABLE #TempPropsTable (
	[Id] int NOT NULL,
	[Name] nvarchar(100) NOT NULL,
	[IsArray] bit NOT NULL,
	[PropertyTypeId] int NULL,
	[PropertyTypeName] nvarchar(100) NOT NULL,
	[DeclaringTypeId] int NOT NULL,	
	[DeclaringTypeName] nvarchar(100) NOT NULL);

-- Получаем список свойств типа 'Большой массив данных', 'Файл' или 'Изображение'
INSERT INTO #TempPropsTable
SELECT p.[Id]
      ,p.[Name]
      ,p.[IsArray]
      ,p.[PropertyTypeId]
	  ,pt.Name as 'PropertyTypeName'
      ,p.[DeclaringTypeId]
	  ,dt.Name as 'DeclaringTypeName'
FROM [dbo].[EntityProperties] p
INNER JOIN [dbo].[EntityTypes] pt ON pt.Id = p.PropertyTypeId
INNER JOIN [dbo].[EntityTypes] dt ON dt.Id = p.DeclaringTypeId
WHERE pt.Name IN (@bytesTypeName, @fileInfoTypeName, @pictureTypeName) 
AND p.DeletedAt IS NULL AND p.Name != 'Izobrazhenie_elementov' AND dt.Name != 'ImageItem';

DECLARE propsCursor CURSOR FOR
 SELECT * FROM #TempPropsTable

declare @Id int, @Name nvarchar(100), @IsArray bit,
		@PropertyTypeId int, @PropertyTypeName nvarchar(100),
		@DeclaringTypeId int, @DeclaringTypeName nvarchar(100);
		
OPEN propsCursor
FETCH NEXT FROM propsCursor 
INTO @Id, @Name, @IsArray, @PropertyTypeId, @PropertyTypeName, @DeclaringTypeId, @DeclaringTypeName;

-- Перебираем свойства
WHILE @@FETCH_STATUS = 0
BEGIN
	IF not exists(select 1 from [dbo].[EntityProperties] where [Name] = @Name+'_1' AND [PropertyTypeId] = @newFileTypeId AND [DeclaringTypeId] = @DeclaringTypeId)
	BEGIN
		-- Создаем копию свойства с именем <имя_свойства>_1, но типа 'Файл'
		declare @propertyId int;
		select @propertyId = MAX([Id]) + 1 from [dbo].[EntityProperties];
		INSERT INTO [dbo].[EntityProperties] 
		([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) 
		VALUES (@propertyId, @date, NULL, @Name+'_1', @user, @IsArray, @newFileTypeId, @DeclaringTypeId, NULL);
	
		-- Копируем метасвойства для нового свойства
		INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] 
		([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) 
		SELECT [Name], @date, [EntityTypeId], @propertyId, [Value], @user, 0
		FROM [dbo].[PropertyMetaPropertyDefinitions]
		WHERE [EntityPropertyId] = @Id AND [IsDeleted] = 0

		-- Добавляем пользовательскому имени старого свойства ~ в начало, чтобы показать, что его нужно удалить

        UPDATE[dbo].[PropertyMetaPropertyDefinitions]

        SET[Value] = (case when Left([Value], 5) = '<def<' then REPLACE([Value], '<def<', '<def<~') else '~' +[Value] end)
		WHERE[EntityPropertyId] = @Id AND[Name] = 'DisplayName' AND[IsDeleted] = 0;
    END

    FETCH NEXT FROM propsCursor
    INTO @Id, @Name, @IsArray, @PropertyTypeId, @PropertyTypeName, @DeclaringTypeId, @DeclaringTypeName;
END

CLOSE propsCursor;
DEALLOCATE propsCursor;
DROP TABLE #TempPropsTable;

declare @modelVersion int;
select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];
INSERT INTO [dbo].[ModelDefinition] 
([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) 
VALUES (DATEADD(ss,1,@date), @user, N'Конвертация свойств типа Большой массив данных, Файл и Изображение', N'Dalritor', 5, 2, 1, @modelVersion);

COMMIT TRANSACTION;
go");
        }
        
        public override void Down()
        {
        }
    }
}

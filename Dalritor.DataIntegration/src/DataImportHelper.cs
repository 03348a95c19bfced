/*
 * Imports position, department and employee records from Windows-1251 XML export files into the
 * model tables. Each public Import method logs the raw file as an attached document, parses the
 * whole file through LoadXmlSourceFile into a list of records and, when the list is not empty,
 * hands that list to the matching Write method. The Write methods upsert rows over one open
 * SqlConnection, reusing one parameterized command per table for every row. Each Write method then
 * calls UpdateAllCalculatedProperties on a fresh connection. In every outcome, the import's
 * finally block logs a small result XML through WriteLogRecord and shows the result text to the
 * user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Toir.Entities.DataIntegration;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.DataIntegration
{
    /// <summary>
    /// Every member is static, and the only fields are the two readonly values below. Separate
    /// imports therefore share nothing in memory except these objects; they interact only through
    /// the database tables they write.
    /// </summary>
    public static class DataImportHelper
    {
        /// <summary>
        /// XNamespace.Get returns a cached instance for equal URIs, so this field holds that shared
        /// instance. The element lookups below build their names with XName.Get and no namespace,
        /// so they match only unqualified element names.
        /// </summary>
        private static readonly XNamespace _lanvoliaDefaultNamespace = XNamespace.Get("http://ExchangePlan.org");
        /// <summary>
        /// All three imports use this encoding both to decode the source file and to re-encode it
        /// in memory. Because it is a static initialiser, a platform that cannot resolve the code
        /// page throws TypeInitializationException at the first call into the class, which is
        /// outside any import's try block.
        /// </summary>
        private static readonly Encoding _sourceFilesEncoding = Encoding.GetEncoding("Windows-1251");

        /// <summary>
        /// Writes the parsed posts to the post classifier table and then refreshes the calculated
        /// properties.
        /// </summary>
        private static void WriteCrewPostDataToDalritorTable(ICollection<AlfaSalaryPost> postsData, IDbConnectionManager dbConnectionManager, ISysUserRepository sysUserRepository, IModel model)
        {
            // The column length is read once per import, before the loop, and applies to every
            // post. GetSqlCharFieldLength returns 0 when the column is not found.
            int postNameFieldMaxLength = GetSqlCharFieldLength("Klassifikator_vidov_dolzhnostej", "AlfaSalary_NAME", dbConnectionManager);

            // The cast requires the connection manager to return a SqlConnection. Any other
            // connection type throws InvalidCastException here, before a single post is written.
            SqlConnection objConnection = (SqlConnection)dbConnectionManager.GetConnectionForUsings();

            // The using block disposes the connection even when a post throws halfway through the
            // loop. Rows already executed stay in the table.
            using (objConnection)
            {
                // A connection failure here propagates to the calling import's catch block, which
                // turns it into the error message shown to the user.
                objConnection.Open();

                // Upserts one post keyed by AlfaSalary_ID: an existing row gets new names and
                // ModifiedBy/ModifiedAt, and a missing row is inserted with a fresh UID. If the
                // file repeats an ID, the later element overwrites the earlier one.
                // @currentDateTime is evaluated once per execution, so CreatedAt and ModifiedAt
                // are equal on insert.
                SqlCommand insertCommand = new SqlCommand(@"declare @currentDateTime as datetime = getdate()

if exists (select NULL from [model].[Klassifikator_vidov_dolzhnostej] where [AlfaSalary_ID] = @postId)
begin
    -- Изменение объекта типа 'Вид должности_AlfaSalary_POST'
	update [model].[Klassifikator_vidov_dolzhnostej]
		--[UID]
		--,[SendTo]
		--,[EntityTypeName]
		set [ModifiedBy]		    =	@userName
		,[ModifiedAt]				=	@currentDateTime
		--,[Status]
		--,[Name_Persistent]
		--,[EntityTypeId]
		--,[CreatedAt]				
		,[AlfaSalary_ID]			=	@postId
		,[AlfaSalary_NAME_FULL]		=	@postNameFull
		,[AlfaSalary_NAME]			=	@postName
    where [AlfaSalary_ID] = @postId
end
else
begin
	insert into [model].[Klassifikator_vidov_dolzhnostej]
	([UID]
		,[EntityTypeName]
		,[CreatedBy]
		,[ModifiedBy]
		,[ModifiedAt]
		
		,[Name_Persistent]
		,[EntityTypeId]
		,[CreatedAt]
		,[AlfaSalary_ID]
		,[AlfaSalary_NAME_FULL]
		,[AlfaSalary_NAME])
	values
		(newid(),						                -- [UID]
		@entityTypeName,	                        -- [EntityTypeName]
		@userName,							                -- [CreatedBy]
		@userName,							                -- [ModifiedBy]
		@currentDateTime,						            -- [ModifiedAt]
		
		NULL,					                    -- [Name_Persistent]
		@entityTypeId,                              -- [EntityTypeId]
	    @currentDateTime,                           -- [CreatedAt]
		@postId,							    		        -- [AlfaSalary_ID]
		@postNameFull,										              -- [AlfaSalary_NAME_FULL]
		@postName											             -- [AlfaSalary_NAME]		
		)
end
", objConnection);

                // Each parameter object is created once and attached to the command once. The loop
                // only reassigns the values, so the same command runs for every post.
                SqlParameter userNameParameter = new SqlParameter("userName", SqlDbType.NVarChar);
                // Typed Int to match the integer ID parsed from the POST element. The batch uses
                // @postId both to find an existing row and as the value written on insert.
                SqlParameter postIdParameter = new SqlParameter("postId", SqlDbType.Int);
                // No Size is set on this or the other NVarChar parameters, so SqlClient derives
                // each parameter's length from the string assigned to it on each row.
                SqlParameter postNameFullParameter = new SqlParameter("postNameFull", SqlDbType.NVarChar);
                SqlParameter postNameParameter = new SqlParameter("postName", SqlDbType.NVarChar);
                SqlParameter postEntityTypeNameParameter = new SqlParameter("entityTypeName", SqlDbType.NVarChar);
                // Carries the numeric id of the Klassifikator_vidov_dolzhnostej entity type. It is
                // read only by the insert branch of the batch, but SqlClient sends it on every
                // execution.
                SqlParameter postEntityTypeIdParameter = new SqlParameter("entityTypeId", SqlDbType.Int);

                // The names were given without '@'; SqlClient binds them to the @-prefixed
                // placeholders in the batch text. Each name must match a placeholder exactly, or
                // the batch fails with an undeclared-variable error.
                insertCommand.Parameters.Add(userNameParameter);
                insertCommand.Parameters.Add(postIdParameter);
                insertCommand.Parameters.Add(postNameFullParameter);
                insertCommand.Parameters.Add(postNameParameter);
                insertCommand.Parameters.Add(postEntityTypeNameParameter);
                insertCommand.Parameters.Add(postEntityTypeIdParameter);

                // The current user and the entity type are looked up again on each iteration. They
                // are the same for every row in the batch.
                foreach (AlfaSalaryPost post in postsData)
                {
                    // The current user's name fills ModifiedBy on update and both CreatedBy and
                    // ModifiedBy on insert. CreatedBy therefore keeps the name of the user who
                    // first imported the row.
                    userNameParameter.Value = sysUserRepository.GetCurrentUser().UserName;
                    postIdParameter.Value = post.Id;
                    // When NAME_FULL was missing, this value is null rather than DBNull.Value.
                    // SqlClient treats a null Value as a parameter that was not supplied, so
                    // ExecuteNonQuery would throw for that post.
                    postNameFullParameter.Value = post.NameFull;
                    postNameParameter.Value = post.Name;
                    // The lookup key is the table name itself. The same key is passed on the next
                    // line, so the name and id written to the row always come from one entity
                    // type.
                    postEntityTypeNameParameter.Value = model.GetEntityType("Klassifikator_vidov_dolzhnostej").Name;
                    postEntityTypeIdParameter.Value = model.GetEntityType("Klassifikator_vidov_dolzhnostej").Id;

                    // Cuts the short name to the column length read from the schema, for example
                    // from 300 characters down to 255. This overrides the value assigned a few
                    // lines above.
                    postNameParameter.Value = post.Name.Substring(0, Math.Min(post.Name.Length, postNameFieldMaxLength));

                    // Runs the whole IF EXISTS batch once for this post. The affected-row count it
                    // returns is discarded, so inserts and updates are not counted separately.
                    insertCommand.ExecuteNonQuery();
                }
            }

            // Runs only after the connection above is disposed. It opens its own connection, so
            // the calculated columns see all rows written in this batch.
            UpdateAllCalculatedProperties(dbConnectionManager);
        }

        /// <summary>
        /// Returns the declared maximum character length of a column from information_schema. The
        /// lookup matches by table and column name only, not by schema. The result is 0 when no row
        /// matches or when the value does not parse as an int.
        /// </summary>
        private static int GetSqlCharFieldLength(string tableName, string fieldName, IDbConnectionManager dbConnectionManager)
        {
            int resultLength = 0;

            // Opens a separate, short-lived connection. The Write methods call this before opening
            // their own connection, so the two are never open at the same time.
            SqlConnection objConnection = (SqlConnection) dbConnectionManager.GetConnectionForUsings();
            using (objConnection)
            {
                objConnection.Open();
                // information_schema reports character_maximum_length as -1 for nvarchar(max) and
                // varchar(max) columns. That -1 passes through TryParse unchanged and is returned
                // as -1.
                SqlCommand sqlCommand =
                    new SqlCommand(@"select	[character_maximum_length]
from	[information_schema].[columns]
where	[table_name] = @tableName
		and	[column_name] = @fieldName", objConnection);
                // AddWithValue infers NVarChar from the string values. The comparison against the
                // catalog names then follows the database's collation, for example
                // case-insensitive under a typical CI collation.
                sqlCommand.Parameters.AddWithValue("tableName", tableName);
                sqlCommand.Parameters.AddWithValue("fieldName", fieldName);

                // ExecuteScalar returns only the first column of the first row. If tables with
                // this name exist in several schemas, the length comes from whichever matching row
                // the server returns first.
                object sqlCommandResult = sqlCommand.ExecuteScalar();

                // A matching row with a NULL length comes back as DBNull.Value, not null, so it
                // passes this check. Its ToString is an empty string, and TryParse then leaves
                // resultLength at 0.
                if (sqlCommandResult != null)
                {
                    // When TryParse fails, resultLength is set to 0, so a non-numeric result also
                    // yields 0.
                    int.TryParse(sqlCommandResult.ToString(), out resultLength);
                }
            }

            // Callers pass this value straight into Math.Min as a Substring length. A result of 0,
            // for example, cuts every name to an empty string.
            return resultLength;
        }

        /// <summary>
        /// Writes the parsed departments to the Ogt table and its base org-structure table, then
        /// refreshes the calculated properties.
        /// </summary>
        private static void WriteCrewDepartsDataToDalritorTable(List<AlfaSalaryDepart> departsData, IDbConnectionManager dbConnectionManager, ISysUserRepository sysUserRepository, IModel model)
        {
            // Same connection pattern as the posts writer: one cast, one open connection, and one
            // command reused for every department.
            SqlConnection objConnection = (SqlConnection)dbConnectionManager.GetConnectionForUsings();
            using (objConnection)
            {
                objConnection.Open();

                // Upserts one department keyed by AlfaSalary_ID. A new department gets one UID
                // that is shared by its Bazovij_element_orgstrukturi row and its Ogt row, and the
                // base row is inserted first. An existing department has its Ogt fields
                // overwritten, and only the audit columns of its base row are touched. In the Ogt
                // insert, EntityTypeId is taken from @entityTypeId, as in the base row.
                SqlCommand insertCommand = new SqlCommand(@"declare @recordId uniqueidentifier = (select top(1) [UID] from [model].[Ogt] where [AlfaSalary_ID] = @id)
declare @currentDateTime DateTime = getdate()

if @recordId is not null
begin
    -- Обновление записи объекта типа 'Отдел_AlfaSalary_DEPART'
    update [model].[Ogt]
	    -- [UID]
	    -- [SendTo]
	    -- [EntityTypeId]
	    set [AlfaSalary_PARENT_ID]	=	@parentId
	    ,[AlfaSalary_ID]			=	@id
	    ,[AlfaSalary_NAME_FULL]		=	@nameFull
	    ,[AlfaSalary_NAME]			=	@name
    where [uid] = @recordId

    -- Обновление записи объекта типа 'Базовый элемент оргструктуры'
    update [model].[Bazovij_element_orgstrukturi]
	    set    
        [ModifiedBy]        =   @userName,
	    [ModifiedAt]        =   @currentDateTime
    where [uid] = @recordId
end
else
begin
    set @recordId = newid()

    -- Добавление записи объекта типа 'Базовый элемент оргструктуры'
    insert into [model].[Bazovij_element_orgstrukturi]
	    ([UID]

	    ,[Klass_elementa_orgstrukturi_Persistent]
	    ,[Vishestoyaschij_element_orgstrukturi_Persistent]
	    ,[EntityTypeName]
	    ,[CreatedBy]
	    ,[ModifiedBy]
	    ,[ModifiedAt]
	    
	    ,[Name_Persistent]
	    ,[EntityTypeId]
	    ,[CreatedAt]
	    )
    values
	    (
	    @recordId					                    -- [UID]

	    ,NULL						                    -- [Klass_elementa_orgstrukturi_Persistent]
	    ,NULL						                    -- [Vishestoyaschij_element_orgstrukturi_Persistent]
	    ,@entityTypeName						        -- [EntityTypeName]
	    ,@userName							            -- [CreatedBy]
	    ,@userName							            -- [ModifiedBy]
	    ,@currentDateTime						        -- [ModifiedAt]
	    
	    ,NULL						                    -- [Name_Persistent]
	    ,@entityTypeId                                  -- [EntityTypeId]
	    ,@currentDateTime						        -- [CreatedAt]
	    )

    -- Добавление записи объекта типа 'Отдел_AlfaSalary_DEPART'
    insert into [model].[Ogt]
	    ([UID]

	    ,[EntityTypeId]
	    ,[AlfaSalary_PARENT_ID]
	    ,[AlfaSalary_ID]
	    ,[AlfaSalary_NAME_FULL]
	    ,[AlfaSalary_NAME])
    values
	    (
	    @recordId					                    -- [UID]

	    ,@entityTypeId	-- [EntityTypeId]
	    ,@parentId					                    -- [AlfaSalary_PARENT_ID]
	    ,@id						                    -- [AlfaSalary_ID]
	    ,@nameFull					                    -- [AlfaSalary_NAME_FULL]
	    ,@name						                    -- [AlfaSalary_NAME]
	    )
end
", objConnection);

                // The @userName value is written only to the base element's audit columns, never
                // to the Ogt row itself.
                SqlParameter userNameParameter = new SqlParameter("userName", SqlDbType.NVarChar);
                // Typed Int, but it also accepts DBNull.Value, which the loop assigns when a
                // department has no parent. The batch then stores SQL NULL in
                // AlfaSalary_PARENT_ID.
                SqlParameter parentIdParameter = new SqlParameter("parentId", SqlDbType.Int);
                // The department's ID from the file. The batch uses it to find the existing Ogt
                // row through a top(1) lookup, so only one row per ID is ever updated.
                SqlParameter idParameter = new SqlParameter("id", SqlDbType.Int);
                SqlParameter nameFullParameter = new SqlParameter("nameFull", SqlDbType.NVarChar);
                SqlParameter nameParameter = new SqlParameter("name", SqlDbType.NVarChar);
                // Name of the OGT entity type. It is stored in
                // Bazovij_element_orgstrukturi.EntityTypeName, because the Ogt insert has no
                // EntityTypeName column.
                SqlParameter departEntityTypeNameParameter = new SqlParameter("entityTypeName", SqlDbType.NVarChar);
                SqlParameter departEntityTypeIdParameter = new SqlParameter("entityTypeId", SqlDbType.Int);

                insertCommand.Parameters.Add(userNameParameter);
                insertCommand.Parameters.Add(parentIdParameter);
                insertCommand.Parameters.Add(idParameter);
                insertCommand.Parameters.Add(nameFullParameter);
                insertCommand.Parameters.Add(nameParameter);
                insertCommand.Parameters.Add(departEntityTypeNameParameter);
                insertCommand.Parameters.Add(departEntityTypeIdParameter);

                // Departments are written in file order. A child listed before its parent is still
                // stored, because AlfaSalary_PARENT_ID holds only the external ID and no foreign
                // key to the parent row is resolved here.
                foreach (AlfaSalaryDepart depart in departsData)
                {
                    userNameParameter.Value = sysUserRepository.GetCurrentUser().UserName;
                    // The cast to object is what allows the ?? operator. For example, a ParentId
                    // of 12 is sent as 12, and a missing PARENT_ID element is sent as SQL NULL.
                    parentIdParameter.Value = (object)depart.ParentId ?? DBNull.Value;
                    idParameter.Value = depart.Id;
                    nameFullParameter.Value = depart.NameFull;
                    nameParameter.Value = depart.Name;
                    // Looks up the entity type by the key "OGT". The same key is used on the next
                    // line, so the name and id written to the base row belong to one entity type.
                    departEntityTypeNameParameter.Value = model.GetEntityType("OGT").Name;
                    departEntityTypeIdParameter.Value = model.GetEntityType("OGT").Id;

                    // Executes the two-table batch. For an existing department, both updates run
                    // inside the same batch, keyed by the UID found at its start.
                    insertCommand.ExecuteNonQuery();
                }
            }

            // Recalculates derived columns once for the whole batch, not once per department.
            UpdateAllCalculatedProperties(dbConnectionManager);
        }

        /// <summary>
        /// Writes the employees and all four of their history lists using a single open connection,
        /// with every command prepared once before the loop.
        /// </summary>
        private static void WriteCrewMembersDataToDalritorTable(List<AlfaSalaryCrewmember> crewMembersData, IDbConnectionManager dbConnectionManager, ISysUserRepository sysUserRepository, IModel model)
        {
            // This is the maximum length of the education ORG column, used below to truncate each
            // education record's organisation name.
            int educationOrgFieldMaxLength =
                GetSqlCharFieldLength("Array_AlfaSalary_EDUCATION_HISTORY_Sotrudnik_AlfaSalary_EDUCATION",
                    "AlfaSalary_ORG", dbConnectionManager);

            // One connection carries the employee upsert and all four history inserts, so every
            // command below must be created against this same objConnection.
            SqlConnection objConnection = (SqlConnection) dbConnectionManager.GetConnectionForUsings();
            using (objConnection)
            {
                // The history commands below are created after this call but before the loop.
                // Their parameter objects are then refilled for each history row, in the same way
                // as the employee command.
                objConnection.Open();

                // Replaces the staff row and all four of its history tables in one batch. It looks
                // the employee up by AlfaSalary_ID. For an existing employee, every FIO,
                // education, post and department history row is deleted first, and the caller then
                // inserts the histories from the file again. Each import therefore replaces the
                // histories wholesale rather than merging them. The batch ends with "select
                // @recordId", so ExecuteScalar returns the UID of the updated or newly created
                // row, and the history inserts use it as Sotrudnik_Id1.
                SqlCommand insertCrewMemberCommand =
                    new SqlCommand(@"declare @recordId uniqueidentifier = (select top(1) [UID] from [model].[Sotrudnik] where [AlfaSalary_ID] = @id)
declare @currentDateTime DateTime = getdate()

if @recordId is not null
begin
    delete from [dalritor].[Array_AlfaSalary_DEPARTMENT_HISTORY_Sotrudnik_AlfaSalary_DEPARTMENT] where [Sotrudnik_Id1] = @recordId
    delete from [dalritor].[Array_AlfaSalary_EDUCATION_HISTORY_Sotrudnik_AlfaSalary_EDUCATION] where [Sotrudnik_Id1] = @recordId
    delete from [dalritor].[Array_AlfaSalary_POSTS_HISTORY_Sotrudnik_AlfaSalary_POST] where [Sotrudnik_Id1] = @recordId
    delete from [dalritor].[Array_AlfaSalary_FIO_HISTORY_Sotrudnik_AlfaSalary_FIO_CHANGE] where [Sotrudnik_Id1] = @recordId

    -- Изменение записи объекта типа 'Отдел_AlfaSalary_CREW_MEMBER'
    update [model].[Sotrudnik]
	    -- [UID]
	    -- [SendTo]
	    -- [EntityTypeId]
	    set	[AlfaSalary_COD_PREDPR]		=	@codPredpr
	    ,[AlfaSalary_BIRTHDAY]			=	@birthDate
	    ,[AlfaSalary_BIRTHPLACE]		=	@birthPlace
	    ,[AlfaSalary_SEX]				=	@sex
	    ,[AlfaSalary_ID]				=	@id
     where [uid] = @recordId

    -- Обновление записи объекта типа 'Базовый элемент оргструктуры'
    update [model].[Bazovij_element_orgstrukturi]
	    set    
        [ModifiedBy]        =   @userName,
	    [ModifiedAt]        =   @currentDateTime
    where [uid] = @recordId
end
else
begin
    set @recordId = newid()

    -- Добавление записи объекта типа 'Базовый элемент оргструктуры'
    insert into [model].[Bazovij_element_orgstrukturi]
	    ([UID]

	    ,[Klass_elementa_orgstrukturi_Persistent]
	    ,[Vishestoyaschij_element_orgstrukturi_Persistent]
	    ,[EntityTypeName]
	    ,[CreatedBy]
	    ,[ModifiedBy]
	    ,[ModifiedAt]
	    
	    ,[Name_Persistent]
	    ,[EntityTypeId]
	    ,[CreatedAt]
	    )
    values
	    (
	    @recordId					                    -- [UID]

	    ,NULL						                    -- [Klass_elementa_orgstrukturi_Persistent]
	    ,NULL						                    -- [Vishestoyaschij_element_orgstrukturi_Persistent]
	    ,@entityTypeName                            -- [EntityTypeName]
	    ,@userName							            -- [CreatedBy]
	    ,@userName							            -- [ModifiedBy]
	    ,@currentDateTime						        -- [ModifiedAt]
	    
	    ,NULL						                    -- [Name_Persistent]
	    ,@entityTypeId                                  -- [EntityTypeId]
	    ,@currentDateTime						        -- [CreatedAt]
	    )

    -- Добавление записи объекта типа 'Отдел_AlfaSalary_CREW_MEMBER'
    insert into [model].[Sotrudnik]
	    ([UID]

	    ,[EntityTypeId]
	    ,[AlfaSalary_COD_PREDPR]
	    ,[AlfaSalary_BIRTHDAY]
	    ,[AlfaSalary_BIRTHPLACE]
	    ,[AlfaSalary_SEX]
	    ,[AlfaSalary_ID]
	    )
    values
	    (
	    @recordId					                    -- [UID]

	    ,@crewMemberEntityTypeId	                    -- [EntityTypeId]
	    ,@codPredpr					                    -- [AlfaSalary_COD_PREDPR]
	    ,@birthDate					                    -- [AlfaSalary_BIRTHDAY]
	    ,@birthPlace				                    -- [AlfaSalary_BIRTHPLACE]
	    ,@sex						                    -- [AlfaSalary_SEX]
	    ,@id						                    -- [AlfaSalary_ID]
	    )
end

select @recordId
", objConnection);

                SqlParameter userNameParameter = new SqlParameter("userName", SqlDbType.NVarChar);
                SqlParameter idParameter = new SqlParameter("id", SqlDbType.Int);
                SqlParameter codPredprParameter = new SqlParameter("codPredpr", SqlDbType.NVarChar);
                // SqlDbType.DateTime covers only the years 1753 to 9999. A parsed birthday outside
                // that range makes ExecuteScalar throw for that employee.
                SqlParameter birthDateParameter = new SqlParameter("birthDate", SqlDbType.DateTime);
                SqlParameter birthPlaceParameter = new SqlParameter("birthPlace", SqlDbType.NVarChar);
                // The SEX value is passed through as the raw string from the file, with no
                // mapping, and is null when the SEX element was missing.
                SqlParameter sexParameter = new SqlParameter("sex", SqlDbType.NVarChar);
                SqlParameter crewMemberEntityTypeNameParameter = new SqlParameter("entityTypeName", SqlDbType.NVarChar);
                // Filled with the Sotrudnik type id and written only to the base element row's
                // EntityTypeId. The Sotrudnik row takes its type id from the separate parameter
                // declared next.
                SqlParameter crewMemberEntityTypeIdParameter = new SqlParameter("entityTypeId", SqlDbType.Int);
                // There are two parameters carrying the same Sotrudnik type id. "entityTypeId"
                // fills the base-element row, and "crewMemberEntityTypeId" fills the Sotrudnik
                // row.
                SqlParameter crewMemberEntityTypeIdParameter1 = new SqlParameter("crewMemberEntityTypeId", SqlDbType.Int);

                insertCrewMemberCommand.Parameters.Add(userNameParameter);
                insertCrewMemberCommand.Parameters.Add(idParameter);
                insertCrewMemberCommand.Parameters.Add(codPredprParameter);
                insertCrewMemberCommand.Parameters.Add(birthDateParameter);
                insertCrewMemberCommand.Parameters.Add(birthPlaceParameter);
                insertCrewMemberCommand.Parameters.Add(sexParameter);
                insertCrewMemberCommand.Parameters.Add(crewMemberEntityTypeNameParameter);
                insertCrewMemberCommand.Parameters.Add(crewMemberEntityTypeIdParameter);
                insertCrewMemberCommand.Parameters.Add(crewMemberEntityTypeIdParameter1);

                // Inserts one FIO change row. newid() gives each row its own UID, while @recordId
                // ties the row to the employee returned by the upsert.
                SqlCommand insertFioHistoryCommand =
                    new SqlCommand(@"-- Создание записи истории изменения ФИО сотрудника
insert into [dalritor].[Array_AlfaSalary_FIO_HISTORY_Sotrudnik_AlfaSalary_FIO_CHANGE]
(
[UID]
,[Sotrudnik_Id1]
,[AlfaSalary_CHANGE_DATE]
,[AlfaSalary_FIO.AlfaSalary_SECOND_NAME]
,[AlfaSalary_FIO.AlfaSalary_FIRST_NAME]
,[AlfaSalary_FIO.AlfaSalary_LAST_NAME]
,[AlfaSalary_FIO.DisplayName_Persistent]
,[DisplayName_Persistent]
)
values
(newid()									-- [UID]
,@recordId									-- [Sotrudnik_Id1]
,@changeDate							    -- [AlfaSalary_CHANGE_DATE]
,@secondName								-- [AlfaSalary_FIO.AlfaSalary_SECOND_NAME]
,@firstName									-- [AlfaSalary_FIO.AlfaSalary_FIRST_NAME]
,@lastName									-- [AlfaSalary_FIO.AlfaSalary_LAST_NAME]
,NULL										-- [AlfaSalary_FIO.DisplayName_Persistent]
,NULL										-- [DisplayName_Persistent]
)
", objConnection);
                // Declared as UniqueIdentifier because it receives the boxed Guid that the
                // employee batch returned through "select @recordId".
                SqlParameter fioHistoryRecordParameter = new SqlParameter("recordId", SqlDbType.UniqueIdentifier);
                SqlParameter fioHistoryChangeDateParameter = new SqlParameter("changeDate", SqlDbType.DateTime);
                SqlParameter fioHistorySecondNameParameter = new SqlParameter("secondName", SqlDbType.NVarChar);
                SqlParameter fioHistoryFirstNameParameter = new SqlParameter("firstName", SqlDbType.NVarChar);
                SqlParameter fioHistoryLastNameParameter = new SqlParameter("lastName", SqlDbType.NVarChar);

                insertFioHistoryCommand.Parameters.Add(fioHistoryRecordParameter);
                insertFioHistoryCommand.Parameters.Add(fioHistoryChangeDateParameter);
                insertFioHistoryCommand.Parameters.Add(fioHistorySecondNameParameter);
                insertFioHistoryCommand.Parameters.Add(fioHistoryFirstNameParameter);
                insertFioHistoryCommand.Parameters.Add(fioHistoryLastNameParameter);

                // Inserts one education row. Both DisplayName columns are left NULL here.
                SqlCommand insertEducationHistoryCommand =
                    new SqlCommand(@"-- Создание записи истории образования сотрудника
insert into [dalritor].[Array_AlfaSalary_EDUCATION_HISTORY_Sotrudnik_AlfaSalary_EDUCATION]
(
[UID]
,[Sotrudnik_Id1]
,[AlfaSalary_DOC.AlfaSalary_SER]
,[AlfaSalary_DOC.AlfaSalary_NAME]
,[AlfaSalary_DOC.AlfaSalary_NUMBER]
,[AlfaSalary_DOC.DisplayName_Persistent]
,[AlfaSalary_END_DATE]
,[AlfaSalary_VID_EDUC]
,[AlfaSalary_MAIN]
,[AlfaSalary_ORG]
,[DisplayName_Persistent]
)
values
(newid()									-- [UID]
,@recordId									-- [Sotrudnik_Id1]
,@educationSer                              -- [AlfaSalary_DOC.AlfaSalary_SER]
,@educationName                             -- [AlfaSalary_DOC.AlfaSalary_NAME]
,@educationNumber                           -- [AlfaSalary_DOC.AlfaSalary_NUMBER]
,NULL                                       -- [AlfaSalary_DOC.DisplayName_Persistent]
,@educationEndDate                          -- [AlfaSalary_END_DATE]
,@educationVidEduc                          -- [AlfaSalary_VID_EDUC]
,@educationMain                             -- [AlfaSalary_MAIN]
,@educationOrg                              -- [AlfaSalary_ORG]
,NULL										-- [DisplayName_Persistent]
)
", objConnection);
                SqlParameter educationHistoryRecordParameter = new SqlParameter("recordId", SqlDbType.UniqueIdentifier);
                // Added to the command first, ahead of the Ser parameter, but SqlClient binds
                // parameters by name, so the order of the Add calls does not matter.
                SqlParameter educationHistoryOrgParameter = new SqlParameter("educationOrg", SqlDbType.NVarChar); 
                SqlParameter educationHistorySerParameter = new SqlParameter("educationSer", SqlDbType.NVarChar);
                SqlParameter educationHistoryNameParameter = new SqlParameter("educationName", SqlDbType.NVarChar);
                SqlParameter educationHistoryNumberParameter = new SqlParameter("educationNumber", SqlDbType.NVarChar);
                // END_DATE is already a parsed DateTime, so this parameter is subject to the same
                // 1753 lower bound as the birthday.
                SqlParameter educationHistoryEndDateParameter = new SqlParameter("educationEndDate", SqlDbType.DateTime);
                SqlParameter educationHistoryVidEducParameter = new SqlParameter("educationVidEduc", SqlDbType.NVarChar);
                SqlParameter educationHistoryMainParameter = new SqlParameter("educationMain", SqlDbType.NVarChar);

                insertEducationHistoryCommand.Parameters.Add(educationHistoryRecordParameter);
                insertEducationHistoryCommand.Parameters.Add(educationHistoryOrgParameter);
                insertEducationHistoryCommand.Parameters.Add(educationHistorySerParameter);
                insertEducationHistoryCommand.Parameters.Add(educationHistoryNameParameter);
                insertEducationHistoryCommand.Parameters.Add(educationHistoryNumberParameter);
                insertEducationHistoryCommand.Parameters.Add(educationHistoryEndDateParameter);
                insertEducationHistoryCommand.Parameters.Add(educationHistoryVidEducParameter);
                insertEducationHistoryCommand.Parameters.Add(educationHistoryMainParameter);

                // Inserts one position-history row. The begin and end blocks map to dotted column
                // names such as AlfaSalary_POST_BEGIN.AlfaSalary_DATE, which are single bracketed
                // identifiers in SQL.
                SqlCommand insertPostHistoryCommand =
                    new SqlCommand(@"-- Создание записи истории видов должностей сотрудника
insert into [dalritor].[Array_AlfaSalary_POSTS_HISTORY_Sotrudnik_AlfaSalary_POST]
(
[UID]
,[Sotrudnik_Id1]
,[AlfaSalary_POST_END.AlfaSalary_ORDER_DATE]
,[AlfaSalary_POST_END.AlfaSalary_DATE]
,[AlfaSalary_POST_END.AlfaSalary_ORDER]
,[AlfaSalary_POST_END.DisplayName_Persistent]
,[AlfaSalary_ID]
,[AlfaSalary_TAB_NO]
,[AlfaSalary_POST_BEGIN.AlfaSalary_ORDER_DATE]
,[AlfaSalary_POST_BEGIN.AlfaSalary_DATE]
,[AlfaSalary_POST_BEGIN.AlfaSalary_ORDER]
,[AlfaSalary_POST_BEGIN.DisplayName_Persistent]
,[DisplayName_Persistent]
,[Dolzhnostj_Persistent]
)
values
(newid()									-- [UID]
,@recordId									-- [Sotrudnik_Id1]
,@postEndOrderDate                          -- [AlfaSalary_POST_END.AlfaSalary_ORDER_DATE]
,@postEndDate                               -- [AlfaSalary_POST_END.AlfaSalary_DATE]
,@postEndOrder                              -- [AlfaSalary_POST_END.AlfaSalary_ORDER]
,NULL                                       -- [AlfaSalary_POST_END.DisplayName_Persistent]
,@postId                                    -- [AlfaSalary_ID]
,@postTabNo                                 -- [AlfaSalary_TAB_NO]
,@postBeginOrderDate                        -- [AlfaSalary_POST_BEGIN.AlfaSalary_ORDER_DATE]
,@postBeginDate                             -- [AlfaSalary_POST_BEGIN.AlfaSalary_DATE]
,@postBeginOrder                            -- [AlfaSalary_POST_BEGIN.AlfaSalary_ORDER]
,NULL                                       -- [AlfaSalary_POST_BEGIN.DisplayName_Persistent]
,NULL                                       -- [DisplayName_Persistent]
,NULL                                       -- [Dolzhnostj_Persistent]
)
", objConnection);
                SqlParameter postHistoryRecordParameter = new SqlParameter("recordId", SqlDbType.UniqueIdentifier);
                // NVarChar rather than a date type, because the order dates are kept as the raw
                // strings read from the file and are never parsed.
                SqlParameter postHistoryEndOrderDateParameter = new SqlParameter("postEndOrderDate", SqlDbType.NVarChar); 
                SqlParameter postHistoryEndDateParameter = new SqlParameter("postEndDate", SqlDbType.DateTime);
                SqlParameter postHistoryEndOrderParameter = new SqlParameter("postEndOrder", SqlDbType.NVarChar);
                // Holds the position's external ID from the history entry. It is stored as an
                // integer in the history row, and no join to the positions table is made here.
                SqlParameter postHistoryIdParameter = new SqlParameter("postId", SqlDbType.Int);
                // The personnel number from TAB_NO, parsed to int during reading. A missing or
                // non-numeric TAB_NO has already aborted the import before this point.
                SqlParameter postHistoryTabNoParameter = new SqlParameter("postTabNo", SqlDbType.Int);
                SqlParameter postHistoryBeginOrderDateParameter = new SqlParameter("postBeginOrderDate", SqlDbType.NVarChar);
                SqlParameter postHistoryBeginDateParameter = new SqlParameter("postBeginDate", SqlDbType.DateTime);
                SqlParameter postHistoryBeginOrderParameter = new SqlParameter("postBeginOrder", SqlDbType.NVarChar);

                insertPostHistoryCommand.Parameters.Add(postHistoryRecordParameter);
                insertPostHistoryCommand.Parameters.Add(postHistoryEndOrderDateParameter);
                insertPostHistoryCommand.Parameters.Add(postHistoryEndDateParameter);
                insertPostHistoryCommand.Parameters.Add(postHistoryEndOrderParameter);
                insertPostHistoryCommand.Parameters.Add(postHistoryIdParameter);
                insertPostHistoryCommand.Parameters.Add(postHistoryTabNoParameter);
                insertPostHistoryCommand.Parameters.Add(postHistoryBeginOrderDateParameter);
                insertPostHistoryCommand.Parameters.Add(postHistoryBeginDateParameter);
                insertPostHistoryCommand.Parameters.Add(postHistoryBeginOrderParameter);

                // Inserts one department-history row. Unlike the position table, the begin and end
                // column groups here are prefixed DEPARTMENT_ and the personnel number column is
                // TAB_NO.
                SqlCommand insertDepartmentHistoryCommand =
                    new SqlCommand(@"-- Создание записи истории отделов сотрудника
insert into [dalritor].[Array_AlfaSalary_DEPARTMENT_HISTORY_Sotrudnik_AlfaSalary_DEPARTMENT]
(
[UID]
,[Sotrudnik_Id1]
,[DEPARTMENT_END.AlfaSalary_ORDER_DATE]
,[DEPARTMENT_END.AlfaSalary_DATE]
,[DEPARTMENT_END.AlfaSalary_ORDER]
,[DEPARTMENT_END.DisplayName_Persistent]
,[AlfaSalary_ID]
,[TAB_NO]
,[DEPARTMENT_BEGIN.AlfaSalary_ORDER_DATE]
,[DEPARTMENT_BEGIN.AlfaSalary_DATE]
,[DEPARTMENT_BEGIN.AlfaSalary_ORDER]
,[DEPARTMENT_BEGIN.DisplayName_Persistent]
,[DisplayName_Persistent]
,[Otdel_Persistent]
)
values
(newid()									-- [UID]
,@recordId									-- [Sotrudnik_Id1]
,@departmentEndOrderDate                    -- [AlfaSalary_DEPARTMENT_END.AlfaSalary_ORDER_DATE]
,@departmentEndDate                         -- [AlfaSalary_DEPARTMENT_END.AlfaSalary_DATE]
,@departmentEndOrder                        -- [AlfaSalary_DEPARTMENT_END.AlfaSalary_ORDER]
,NULL                                       -- [AlfaSalary_DEPARTMENT_END.DisplayName_Persistent]
,@departmentId                              -- [AlfaSalary_ID]
,@departmentTabNo                           -- [AlfaSalary_TAB_NO]
,@departmentBeginOrderDate                  -- [AlfaSalary_DEPARTMENT_BEGIN.AlfaSalary_ORDER_DATE]
,@departmentBeginDate                       -- [AlfaSalary_DEPARTMENT_BEGIN.AlfaSalary_DATE]
,@departmentBeginOrder                      -- [AlfaSalary_DEPARTMENT_BEGIN.AlfaSalary_ORDER]
,NULL                                       -- [AlfaSalary_DEPARTMENT_BEGIN.DisplayName_Persistent]
,NULL                                       -- [DisplayName_Persistent]
,NULL                                       -- [Dolzhnostj_Persistent]
)
", objConnection);
                SqlParameter departmentHistoryRecordParameter = new SqlParameter("recordId", SqlDbType.UniqueIdentifier);
                SqlParameter departmentHistoryEndOrderDateParameter = new SqlParameter("departmentEndOrderDate", SqlDbType.NVarChar);
                SqlParameter departmentHistoryEndDateParameter = new SqlParameter("departmentEndDate", SqlDbType.DateTime);
                SqlParameter departmentHistoryEndOrderParameter = new SqlParameter("departmentEndOrder", SqlDbType.NVarChar);
                // The department's external ID for this history entry, sent as an integer like the
                // position history ID.
                SqlParameter departmentHistoryIdParameter = new SqlParameter("departmentId", SqlDbType.Int);
                SqlParameter departmentHistoryTabNoParameter = new SqlParameter("departmentTabNo", SqlDbType.Int);
                SqlParameter departmentHistoryBeginOrderDateParameter = new SqlParameter("departmentBeginOrderDate", SqlDbType.NVarChar);
                SqlParameter departmentHistoryBeginDateParameter = new SqlParameter("departmentBeginDate", SqlDbType.DateTime);
                SqlParameter departmentHistoryBeginOrderParameter = new SqlParameter("departmentBeginOrder", SqlDbType.NVarChar);

                insertDepartmentHistoryCommand.Parameters.Add(departmentHistoryRecordParameter);
                insertDepartmentHistoryCommand.Parameters.Add(departmentHistoryEndOrderDateParameter);
                insertDepartmentHistoryCommand.Parameters.Add(departmentHistoryEndDateParameter);
                insertDepartmentHistoryCommand.Parameters.Add(departmentHistoryEndOrderParameter);
                insertDepartmentHistoryCommand.Parameters.Add(departmentHistoryIdParameter);
                insertDepartmentHistoryCommand.Parameters.Add(departmentHistoryTabNoParameter);
                insertDepartmentHistoryCommand.Parameters.Add(departmentHistoryBeginOrderDateParameter);
                insertDepartmentHistoryCommand.Parameters.Add(departmentHistoryBeginDateParameter);
                insertDepartmentHistoryCommand.Parameters.Add(departmentHistoryBeginOrderParameter);

                // For each employee, the upsert runs first and its returned UID is then reused by
                // every history insert for that employee. Employees are therefore handled strictly
                // one after another.
                foreach (AlfaSalaryCrewmember crewMember in crewMembersData)
                {
                    // This is fetched again for every employee. It fills the base element's
                    // ModifiedBy on update and both CreatedBy and ModifiedBy on insert.
                    userNameParameter.Value = sysUserRepository.GetCurrentUser().UserName;
                    idParameter.Value = crewMember.Id;
                    // CodPredpr was parsed as int, but it is sent through the NVarChar codPredpr
                    // parameter into AlfaSalary_COD_PREDPR.
                    codPredprParameter.Value = crewMember.CodPredpr;
                    birthDateParameter.Value = crewMember.Birthday;
                    birthPlaceParameter.Value = crewMember.Birthplace;
                    sexParameter.Value = crewMember.Sex;
                    // All three Sotrudnik lookups use the same key. The name and the two ids
                    // therefore describe one entity type.
                    crewMemberEntityTypeNameParameter.Value = model.GetEntityType("Sotrudnik").Name;
                    crewMemberEntityTypeIdParameter.Value = model.GetEntityType("Sotrudnik").Id;
                    // Both type-id parameters must receive a value. Otherwise the batch fails for
                    // want of a value as soon as the insert branch runs.
                    crewMemberEntityTypeIdParameter1.Value = model.GetEntityType("Sotrudnik").Id;

                    // ExecuteScalar reads the single value from the batch's final select. That
                    // value is a boxed Guid, which is passed unchanged to every history command
                    // below.
                    object sqlCommandResult = insertCrewMemberCommand.ExecuteScalar();

                    // Every history row below is keyed to the UID returned by the upsert. The four
                    // history tables were already cleared for an existing employee, so these loops
                    // rebuild each history from the file's lists. An empty list leaves that
                    // history empty.
                    if (sqlCommandResult != null)
                    {
                        // FIO changes are inserted in file order. Each insert reuses the same
                        // command, with every parameter reassigned before it runs.
                        foreach (AlfaSalaryFioHistoryRecord historyRecord in crewMember.FioHistory)
                        {
                            // This is the same boxed Guid for every history row of this employee.
                            // It is the only link between a history row and its employee.
                            fioHistoryRecordParameter.Value = sqlCommandResult;
                            fioHistoryChangeDateParameter.Value = historyRecord.ChangeDate;
                            fioHistorySecondNameParameter.Value = historyRecord.SecondName;
                            fioHistoryFirstNameParameter.Value = historyRecord.FirstName;
                            fioHistoryLastNameParameter.Value = historyRecord.LastName;

                            // ExecuteScalar is called on a plain insert that selects nothing, so
                            // it returns null, and that null is not used.
                            insertFioHistoryCommand.ExecuteScalar();
                        }

                        // The education loop comes second, but the four history loops are
                        // independent. Each one writes only to its own table.
                        foreach (AlfaSalaryEducationHistoryRecord historyRecord in crewMember.EducationHistory)
                        {
                            educationHistoryRecordParameter.Value = sqlCommandResult;
                            // This assignment is replaced two lines later by the truncated value.
                            // Only the truncated value is sent to the server.
                            educationHistoryOrgParameter.Value = historyRecord.Org;

                            // The organisation name is truncated to the column length read before
                            // the loop.
                            educationHistoryOrgParameter.Value = (object)historyRecord.Org?.Substring(0, Math.Min(historyRecord.Org.Length, educationOrgFieldMaxLength)) ?? DBNull.Value;

                            // Doc is built for every parsed education record, so this access does
                            // not hit null. A null Ser string, however, reaches the parameter as
                            // null rather than DBNull.Value.
                            educationHistorySerParameter.Value = historyRecord.Doc.Ser;
                            educationHistoryNameParameter.Value = historyRecord.Doc.Name;
                            educationHistoryNumberParameter.Value = historyRecord.Doc.Number;
                            // EndDate was parsed as midnight of the day given in END_DATE, using
                            // the same day-first rule as the other dates.
                            educationHistoryEndDateParameter.Value = historyRecord.EndDate;
                            educationHistoryVidEducParameter.Value = historyRecord.VidEduc;
                            // MAIN is sent as its raw string, with no conversion to a boolean.
                            educationHistoryMainParameter.Value = historyRecord.Main;

                            insertEducationHistoryCommand.ExecuteScalar();
                        }

                        // Position history entries are inserted in file order. Both the begin and
                        // end blocks are required for every entry.
                        foreach (AlfaSalaryPostHistoryRecord historyRecord in crewMember.PostHistory)
                        {
                            postHistoryRecordParameter.Value = sqlCommandResult;
                            // A missing ORDER_DATE leaves this value null rather than
                            // DBNull.Value, and SqlClient then reports the parameter as not
                            // supplied when the insert runs.
                            postHistoryEndOrderDateParameter.Value = historyRecord.PostEnd.OrderDate;
                            postHistoryEndDateParameter.Value = historyRecord.PostEnd.Date;
                            postHistoryEndOrderParameter.Value = historyRecord.PostEnd.Order;
                            // This is the history entry's own ID, not the employee's. The employee
                            // link travels only through the record parameter set just above.
                            postHistoryIdParameter.Value = historyRecord.Id;
                            postHistoryTabNoParameter.Value = historyRecord.TabNo;
                            postHistoryBeginOrderDateParameter.Value = historyRecord.PostBegin.OrderDate;
                            postHistoryBeginDateParameter.Value = historyRecord.PostBegin.Date;
                            postHistoryBeginOrderParameter.Value = historyRecord.PostBegin.Order;

                            insertPostHistoryCommand.ExecuteScalar();
                        }

                        // The department history loop follows the same pattern as the position
                        // loop, but against the DEPARTMENT_ column groups.
                        foreach (AlfaSalaryDepartmentHistoryRecord historyRecord in crewMember.DepartmentHistory)
                        {
                            departmentHistoryRecordParameter.Value = sqlCommandResult;
                            departmentHistoryEndOrderDateParameter.Value = historyRecord.DepartmentEnd.OrderDate;
                            departmentHistoryEndDateParameter.Value = historyRecord.DepartmentEnd.Date;
                            departmentHistoryEndOrderParameter.Value = historyRecord.DepartmentEnd.Order;
                            departmentHistoryIdParameter.Value = historyRecord.Id;
                            departmentHistoryTabNoParameter.Value = historyRecord.TabNo;
                            // The begin date sent here was read from DATE_FROM in the file, while
                            // the end date two lines further down came from DATE.
                            departmentHistoryBeginOrderDateParameter.Value = historyRecord.DepartmentBegin.OrderDate;
                            departmentHistoryBeginDateParameter.Value = historyRecord.DepartmentBegin.Date;
                            departmentHistoryBeginOrderParameter.Value = historyRecord.DepartmentBegin.Order;

                            insertDepartmentHistoryCommand.ExecuteScalar();
                        }
                    }
                }
            }

            // Runs once after every employee and every history has been written. It opens its own
            // connection after this method's connection has been disposed.
            UpdateAllCalculatedProperties(dbConnectionManager);
        }

        /// <summary>
        /// Runs the server-side stored procedure on its own connection. Each Write method calls it
        /// after closing the connection it used for the rows.
        /// </summary>
        private static void UpdateAllCalculatedProperties(IDbConnectionManager dbConnectionManager)
        {
            SqlConnection objConnection = (SqlConnection)dbConnectionManager.GetConnectionForUsings();
            using (objConnection)
            {
                // The stored procedure runs with no parameters. Any exception it raises propagates
                // to the calling import's catch block, even though the rows were already written.
                objConnection.Open();

                // The stored procedure uses the configured command timeout instead of the default,
                // because it recalculates properties across the whole database.
                new SqlCommand(@"[dalritor].[UpdateAllCalculatedProperties]", objConnection) { CommandType = CommandType.StoredProcedure, CommandTimeout = dbConnectionManager.SqlCommandTimeout }.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Imports job positions from a POSTS file. Every outcome is logged twice: once with the
        /// source file attached and once with the result document attached.
        /// </summary>
        public static void ImportCrewPostsDataFromAlfaSalary(string sourceFileFullName,
            IUIApplicationService uiApplicationService, IDbConnectionManager dbConnectionManager,
            IEntityManager entityManager, ISysUserRepository sysUserRepository, ISecurityService securityService,
            IModel model, IUIEntityManager uiEntityManager, IFileTable fileTable)
        {
            // Built up entirely before any write. An exception while parsing leaves this list
            // partly filled, and the list is then discarded.
            List<AlfaSalaryPost> crewPosts = new List<AlfaSalaryPost>();
            string resultMessageText = string.Empty;
            // Stays Information for both the success and the "no data" outcome. Only the catch
            // block switches it to Error.
            IconType iconType = IconType.Information;

            // Everything that can fail, including File.ReadAllBytes in the first log call, is
            // inside this try. A missing or unreadable file therefore still produces a logged and
            // displayed error.
            try
            {
                // Caption of the document holding the raw source file. The finally block declares
                // its own variable of the same name for the result document, in a separate scope.
                string sourceFileDocumentCaption = string.Format(Properties.Resources.ProgressMessage_Import_SoureceFileDocumentCaption, Path.GetFileName(sourceFileFullName));

                // The raw source file is logged and attached before any parsing. The bytes are
                // therefore kept in the log even when the file later turns out to be malformed.
                WriteLogRecord(
                    string.Format(Properties.Resources.ProgressMessage_Import_LoadingDataFromFile_Begin, Path.GetFileName(sourceFileFullName), "CrewPosts"),
                    sourceFileDocumentCaption,
                    File.ReadAllBytes(sourceFileFullName),
                    entityManager, sysUserRepository, securityService,
                    uiEntityManager, fileTable);

                // The whole file is parsed into memory before any database write starts. A bad
                // element throws inside this loop and leaves the tables untouched.
                XDocument sourceXml = LoadXmlSourceFile(sourceFileFullName, "POSTS", _sourceFilesEncoding);

                // Only direct POST children of the root element are read, with no namespace.
                // Elements in a namespace would not match.
                IEnumerable<XElement> xmlElements =
                    sourceXml.Root.Elements(XName.Get("POST"));
                // Elements are read in document order. Duplicate IDs are kept as separate list
                // entries and are later written one after another.
                foreach (XElement xmlElement in xmlElements)
                {
                    // The explicit int cast throws when ID is missing or not numeric. The string
                    // casts below return null for a missing element.
                    int postId = (int)xmlElement.Element(XName.Get("ID"));
                    // The explicit string conversion returns the element's text, or null when NAME
                    // is absent. A null name later throws in the writer's Substring call.
                    string postName = (string)xmlElement.Element(XName.Get("NAME"));
                    string postNameFull = (string)xmlElement.Element(XName.Get("NAME_FULL"));

                    // Each record keeps the name exactly as it appears in the file. Truncation to
                    // the column length happens only when the record is written.
                    crewPosts.Add(new AlfaSalaryPost(postId, postName, postNameFull));
                }

                if (crewPosts.Count > 0)
                {
                    // The rows are written one by one without a transaction. A failure partway
                    // through leaves the earlier rows committed, and the user sees only the error
                    // message.
                    WriteCrewPostDataToDalritorTable(crewPosts, dbConnectionManager, sysUserRepository, model);

                    // The count reported is the number of POST elements parsed, duplicates
                    // included, not the number of distinct rows in the table.
                    resultMessageText = string.Format(Properties.Resources.ProgressMessage_Import_DataFromFileLoadedSuccessfully, Path.GetFileName(sourceFileFullName), crewPosts.Count, "CrewPosts");
                }
                else
                {
                    // An empty file or a root with no POST children ends here. No database call is
                    // made in that case, not even the recalculation.
                    resultMessageText = string.Format(Properties.Resources.Message_Import_NoDataInFile, Path.GetFileName(sourceFileFullName), "CrewPosts");
                }

            }
            catch (Exception e)
            {
                // Only the exception's Message is kept. The exception type and stack trace do not
                // reach the log or the dialog.
                resultMessageText = string.Format(Properties.Resources.Message_Import_LoadDataFromFileFailed, Path.GetFileName(sourceFileFullName), e.Message, "CrewPosts");
                iconType = IconType.Error;
            }
            finally
            {
                // The result caption uses the same file name with the "CrewPosts" tag, so the log
                // contains two documents per run: the source file and this result.
                string sourceFileDocumentCaption = string.Format(Properties.Resources.Import_ResultFileName, Path.GetFileName(sourceFileFullName), "CrewPosts");

                // The stream is created from the final message, whichever branch set it, and is
                // disposed right after its bytes are copied out.
                using (MemoryStream resultXmlDoc = CreateAlfaSalaryImportResultDocument(resultMessageText))
                {
                    // This runs inside finally, so if the logging itself throws, the exception
                    // leaves the method and the message box on the next line is never shown.
                    WriteLogRecord(
                        resultMessageText,
                        sourceFileDocumentCaption,
                        resultXmlDoc.ToArray(),
                        entityManager, sysUserRepository, securityService,
                        uiEntityManager, fileTable);
                }

                // This is the last step in every path. The user sees the success, "no data" or
                // error text with the matching icon.
                uiApplicationService.ShowMessage(resultMessageText, Properties.Resources.MessageBox_ImportResult_Title, Dalritor.Core.Components.ButtonsType.Ok, iconType);
            }
        }

        /// <summary>
        /// Reads the file with the given encoding and normalises the encoding label. The file is
        /// then reloaded through an in-memory stream, so XDocument sees a declaration it can
        /// resolve.
        /// </summary>
        private static XDocument LoadXmlSourceFile(string xmlFileFullName, string rootElementText, Encoding encoding)
        {
            XDocument result;
            // This StreamReader constructor detects byte order marks, so a file that begins with a
            // BOM is decoded by the BOM's encoding instead of the one passed in.
            using (StreamReader sr = new StreamReader(xmlFileFullName, encoding))
            {
                // The whole file is held in memory as a string. A source file is therefore read
                // twice per import: once here and once by File.ReadAllBytes for the log.
                string rawXmlString = sr.ReadToEnd();
                StringBuilder xmlStringBuilder = new StringBuilder(rawXmlString);
                // Rewrites the "cp1251" encoding label in the XML declaration to "Windows-1251"
                // before the text is parsed. The StreamWriter below then re-encodes the text with
                // the same encoding the declaration names, so the declared and actual encodings
                // agree when XDocument.Load reads the bytes back.
                if (rawXmlString.Contains(" encoding=\"cp1251\""))
                {
                    // Replaces every occurrence of the exact text " encoding="cp1251"", with the
                    // leading space and double quotes. A declaration using single quotes or other
                    // spacing is left as it was.
                    xmlStringBuilder = xmlStringBuilder.Replace(" encoding=\"cp1251\"", " encoding=\"Windows-1251\"");
                }

                using (MemoryStream ms = new MemoryStream())
                {
                    // A single-byte encoding such as this one has no byte order mark, so the
                    // stream holds only the re-encoded text, and the XML declaration is the only
                    // encoding hint the parser sees.
                    using (StreamWriter sw = new StreamWriter(ms, encoding))
                    {
                        sw.Write(xmlStringBuilder.ToString());
                        // Flush pushes the writer's buffered characters into the memory stream.
                        // Without it, the rewind below would leave Load reading an incomplete
                        // document.
                        sw.Flush();
                        // The stream is rewound so that XDocument.Load reads from the first byte.
                        // Without this it would read an empty stream.
                        ms.Seek(0, SeekOrigin.Begin);

                        // The load happens while the writer is still open. Disposing the writer
                        // afterwards also closes ms, but by then XDocument.Load has read the
                        // entire tree into memory.
                        result = XDocument.Load(ms);
                    }
                }
            }
            // An XmlException from a malformed file is not caught here and reaches the import's
            // catch block.
            return result;
        }

        /// <summary>
        /// Imports departments from a DEPARTS file, following the same log, parse, write and report
        /// sequence as the posts import.
        /// </summary>
        public static void ImportCrewDepartsDataFromAlfaSalary(string sourceFileFullName,
            IUIApplicationService uiApplicationService, IDbConnectionManager dbConnectionManager,
            IEntityManager entityManager, ISysUserRepository sysUserRepository, ISecurityService securityService,
            IModel model, IUIEntityManager uiEntityManager, IFileTable fileTable)
        {
            // Collects every department before writing, so a bad DEPART element aborts the import
            // before any row is touched.
            List<AlfaSalaryDepart> crewDeparts = new List<AlfaSalaryDepart>();
            string resultMessageText = string.Empty;
            IconType iconType = IconType.Information;

            try
            {
                string sourceFileDocumentCaption = string.Format(Properties.Resources.ProgressMessage_Import_SoureceFileDocumentCaption, Path.GetFileName(sourceFileFullName));

                WriteLogRecord(
                    string.Format(Properties.Resources.ProgressMessage_Import_LoadingDataFromFile_Begin, Path.GetFileName(sourceFileFullName), "DepartsData"),
                    sourceFileDocumentCaption,
                    File.ReadAllBytes(sourceFileFullName),
                    entityManager, sysUserRepository, securityService,
                    uiEntityManager, fileTable);

                // The same loader is used with the shared encoding. The "DEPARTS" argument is
                // passed along with the file name.
                XDocument sourceXml = LoadXmlSourceFile(sourceFileFullName, "DEPARTS", _sourceFilesEncoding);

                IEnumerable<XElement> xmlElements =
                    sourceXml.Root.Elements(XName.Get("DEPART"));
                // Reads only direct DEPART children of the root element. Nested or namespaced
                // DEPART elements are not matched.
                foreach (XElement xmlElement in xmlElements)
                {
                    // A missing or non-numeric ID throws FormatException or ArgumentNullException
                    // from the explicit int cast, which ends the import with the error message.
                    int departId = (int)xmlElement.Element(XName.Get("ID"));
                    string departName = (string)xmlElement.Element(XName.Get("NAME"));
                    string departNameFull = (string)xmlElement.Element(XName.Get("NAME_FULL"));
                    // The parent id is read as int? and is null when the element is missing.
                    int? departParentId = (int?)xmlElement.Element(XName.Get("PARENT_ID"));

                    // The parent id is kept as the raw external ID. Whether that parent exists in
                    // the file is not checked.
                    crewDeparts.Add(new AlfaSalaryDepart(departId, departName, departNameFull, departParentId));
                }

                if (crewDeparts.Count > 0)
                {
                    // All departments are written together, followed by a single recalculation of
                    // the calculated properties.
                    WriteCrewDepartsDataToDalritorTable(crewDeparts, dbConnectionManager, sysUserRepository, model);

                    resultMessageText = string.Format(Properties.Resources.ProgressMessage_Import_DataFromFileLoadedSuccessfully, Path.GetFileName(sourceFileFullName), crewDeparts.Count, "DepartsData");
                }
                else
                {
                    // This is the "no data" outcome. Nothing is written, and the icon stays
                    // Information.
                    resultMessageText = string.Format(Properties.Resources.Message_Import_NoDataInFile, Path.GetFileName(sourceFileFullName));
                }

            }
            catch (Exception e)
            {
                // The exception message is formatted with the "DepartsData" tag, the same tag used
                // in the begin and success messages for this import.
                resultMessageText = string.Format(Properties.Resources.Message_Import_LoadDataFromFileFailed, Path.GetFileName(sourceFileFullName), e.Message, "DepartsData");
                iconType = IconType.Error;
            }
            finally
            {
                // The caption for the result document attached to the closing log entry of this
                // run.
                string sourceFileDocumentCaption = string.Format(Properties.Resources.Import_ResultFileName, Path.GetFileName(sourceFileFullName), "DepartsData");

                using (MemoryStream resultXmlDoc = CreateAlfaSalaryImportResultDocument(resultMessageText))
                {
                    WriteLogRecord(
                        resultMessageText,
                        sourceFileDocumentCaption,
                        resultXmlDoc.ToArray(),
                        entityManager, sysUserRepository, securityService,
                        uiEntityManager, fileTable);
                }

                // Shown after the result log write, so the user sees the message only once the
                // closing log entry has been attempted without throwing.
                uiApplicationService.ShowMessage(resultMessageText, Properties.Resources.MessageBox_ImportResult_Title, Dalritor.Core.Components.ButtonsType.Ok, iconType);
            }
        }

        /// <summary>
        /// Saves a log entity with the current user and time, then attaches the given bytes to it
        /// as an "xml" document. The log entity is saved first so the document has a saved record
        /// to attach to.
        /// </summary>
        private static void WriteLogRecord(string resultMessageText, string documentName,
            byte[] resultXmlDoc, IEntityManager entityManager, ISysUserRepository sysUserRepository,
            ISecurityService securityService, IUIEntityManager uiEntityManager, IFileTable fileTable)
        {
            // A new log entity is created for every call. Each import therefore leaves two
            // separate log entries: the opening one and the closing one.
            LogEntity logRecord = entityManager.CreateEntity<LogEntity>();
            logRecord.Action = LogAction.ImportData;
            // The log records the user who ran the import, taken from the same repository the
            // writers use for the audit columns.
            logRecord.User = sysUserRepository.GetCurrentUser();
            logRecord.Description = resultMessageText;
            // Local time, taken at the moment of logging. The result document takes its own
            // DateTime.Now separately, so the two timestamps can differ slightly.
            logRecord.DateTime = DateTime.Now;
            // The log entity is saved through the UI entity manager before the document is
            // attached. The attachment then refers to a persisted record.
            uiEntityManager.SaveEntity(logRecord, false);

            // The extension is "xml" for both the raw source file and the result document. The
            // bytes are attached exactly as given.
            DocumentEntity.AddDocument(logRecord, documentName, "xml", resultXmlDoc, entityManager, securityService, fileTable);
        }

        /// <summary>
        /// Builds a small XML document holding the current time and the result text. The stream's
        /// position is left at its end, so callers read it with ToArray, which ignores the
        /// position.
        /// </summary>
        private static MemoryStream CreateAlfaSalaryImportResultDocument(string resultMessageText)
        {
            // The root element is AlfaSalaryImportResult, with exactly two children: DateTime and
            // ResultMessage.
            XElement rootXml = new XElement(XName.Get("AlfaSalaryImportResult"));
            // XElement writes a DateTime value in XML round-trip format, for example
            // 2020-03-05T14:07:00.123+03:00 for a local time. It does not use the culture's short
            // date form.
            XElement dateTimeXml = new XElement(XName.Get("DateTime"), DateTime.Now);
            // The message text is stored as element content, so any characters such as < or & in
            // an exception message are escaped by XElement.
            XElement resultText = new XElement(XName.Get("ResultMessage"), resultMessageText);
            rootXml.Add(dateTimeXml);
            rootXml.Add(resultText);

            XDocument sourceXml = new XDocument(rootXml);

            MemoryStream resultStream = new MemoryStream();
            // Save writes an XML declaration and the elements into the stream. The caller owns and
            // disposes the returned stream.
            sourceXml.Save(resultStream);

            return resultStream;
        }

        /// <summary>
        /// Imports employees with their nested histories from a CREW_MEMBERS file. Parsing is done
        /// for the whole file before any database write.
        /// </summary>
        public static void ImportCrewMembersDataFromAlfaSalary(string sourceFileFullName,
            IUIApplicationService uiApplicationService, IDbConnectionManager dbConnectionManager,
            IEntityManager entityManager, ISysUserRepository sysUserRepository, ISecurityService securityService,
            IModel model, IUIEntityManager uiEntityManager, IFileTable fileTable)
        {
            // Each employee carries four nested history lists. The full file is parsed into these
            // objects before any SQL runs.
            List<AlfaSalaryCrewmember> crewMembers = new List<AlfaSalaryCrewmember>();
            string resultMessageText = string.Empty;
            IconType iconType = IconType.Information;

            try
            {
                string sourceFileDocumentCaption = string.Format(Properties.Resources.ProgressMessage_Import_SoureceFileDocumentCaption, Path.GetFileName(sourceFileFullName));

                WriteLogRecord(
                    string.Format(Properties.Resources.ProgressMessage_Import_LoadingDataFromFile_Begin, Path.GetFileName(sourceFileFullName), "CrewMembers"),
                    sourceFileDocumentCaption,
                    File.ReadAllBytes(sourceFileFullName), entityManager,
                    sysUserRepository, securityService, uiEntityManager, fileTable);

                // Uses the same loader and encoding as the other two imports, so the cp1251
                // declaration handling applies here as well.
                XDocument sourceXml = LoadXmlSourceFile(sourceFileFullName, "CREW_MEMBERS", _sourceFilesEncoding);

                IEnumerable<XElement> crewMemberXmlElements =
                    sourceXml.Root.Elements(XName.Get("CREW_MEMBER"));

                foreach (XElement crewMemberXmlElement in crewMemberXmlElements)
                {
                    // The employee's external ID. It becomes @id in the upsert and is the key used
                    // to find an existing Sotrudnik row.
                    int crewMemberId = (int)crewMemberXmlElement.Element(XName.Get("ID"));
                    // COD_PREDPR must be present and numeric. The cast throws otherwise, which
                    // aborts the import for the whole file.
                    int crewMemberCodPredpr = (int)crewMemberXmlElement.Element(XName.Get("COD_PREDPR"));
                    // Read as a raw string, null when SEX is missing, and passed through to the
                    // writer unchanged.
                    string crewMemberSex = (string)crewMemberXmlElement.Element(XName.Get("SEX"));

                    List<AlfaSalaryFioHistoryRecord> crewMemberFioHistory = new List<AlfaSalaryFioHistoryRecord>();
                    // The FIO_HISTORY, EDUCATION_HISTORY, POSTS_HISTORY and DEPARTMENTS_HISTORY
                    // containers must be present for every employee. A missing container throws
                    // and aborts the import, while an empty container gives an empty history.
                    IEnumerable<XElement> fioHistoryXmlElements =
                        crewMemberXmlElement.Element(XName.Get("FIO_HISTORY")).Elements(XName.Get("FIO_CHANGE"));

                    foreach (XElement fioHistoryXmlElement in fioHistoryXmlElements)
                    {
                        // Dates in the file are parsed with the fr-FR culture, so they are read
                        // day first. " 0:00" is appended so the value is midnight of that day. For
                        // example, a CHANGE_DATE of "05/03/2020" becomes 5 March 2020, 00:00. A
                        // missing element makes .Value throw, which aborts the whole import.
                        DateTime fioChangeDate =
                            DateTime.Parse(
                                    $"{fioHistoryXmlElement.Element(XName.Get("CHANGE_DATE")).Value} 0:00", CultureInfo.CreateSpecificCulture("fr-FR"));
                        // The FIO element must be present, or the chained Element call throws
                        // NullReferenceException. A missing FIRST_NAME inside it only yields null.
                        string fioHistoryRecordFirstName = (string)fioHistoryXmlElement.Element(XName.Get("FIO"))
                            .Element(XName.Get("FIRST_NAME"));
                        string fioHistoryRecordSecondName = (string)fioHistoryXmlElement.Element(XName.Get("FIO"))
                            .Element(XName.Get("SECOND_NAME"));
                        string fioHistoryRecordLastName = (string)fioHistoryXmlElement.Element(XName.Get("FIO"))
                            .Element(XName.Get("LAST_NAME"));

                        // The constructor takes first, second and last name in that order, which
                        // differs from the order of the three reads above.
                        crewMemberFioHistory.Add(new AlfaSalaryFioHistoryRecord(fioHistoryRecordFirstName, fioHistoryRecordSecondName, fioHistoryRecordLastName, fioChangeDate));
                    }

                    // The birthday uses the same day-first parsing as the FIO change dates.
                    DateTime crewMemberBirthday = DateTime.Parse($"{crewMemberXmlElement.Element(XName.Get("BIRTHDAY")).Value} 0:00", CultureInfo.CreateSpecificCulture("fr-FR"));

                    string crewMemberBirthplace = (string)crewMemberXmlElement.Element(XName.Get("BIRTHPLACE"));

                    List<AlfaSalaryEducationHistoryRecord> crewMemberEducationHistory = new List<AlfaSalaryEducationHistoryRecord>();
                    // A missing EDUCATION_HISTORY element throws here. An EDUCATION_HISTORY with
                    // no EDUCATION children yields an empty list.
                    IEnumerable<XElement> educationHistoryXmlElements =
                        crewMemberXmlElement.Element(XName.Get("EDUCATION_HISTORY")).Elements(XName.Get("EDUCATION"));
                    foreach (XElement educationHistoryXmlElement in educationHistoryXmlElements)
                    {
                        string educationHistoryRecordVidEduc = (string)educationHistoryXmlElement.Element(XName.Get("VID_EDUC"));
                        // MAIN is kept as its raw text, with no conversion.
                        string educationHistoryRecordMain = (string)educationHistoryXmlElement.Element(XName.Get("MAIN"));
                        // The organisation name is kept here at full length. The writer truncates
                        // it to the column width when it is written.
                        string educationHistoryRecordOrg = (string)educationHistoryXmlElement.Element(XName.Get("ORG"));
                        // END_DATE is required for every education entry and is parsed day-first
                        // at midnight, in the same way as the birthday.
                        DateTime educationHistoryRecordEndDate = DateTime.Parse($"{educationHistoryXmlElement.Element(XName.Get("END_DATE")).Value} 0:00", CultureInfo.CreateSpecificCulture("fr-FR"));
                        // The DOC element is required. Its absence makes the chained Element call
                        // throw, while missing NAME, SER or NUMBER children give null strings.
                        string educationDocName = (string)educationHistoryXmlElement.Element(XName.Get("DOC"))
                            .Element(XName.Get("NAME"));
                        string educationDocSer = (string)educationHistoryXmlElement.Element(XName.Get("DOC"))
                            .Element(XName.Get("SER"));
                        string educationDocNumber = (string)educationHistoryXmlElement.Element(XName.Get("DOC"))
                            .Element(XName.Get("NUMBER"));

                        // The document record's constructor takes name, number and series, in that
                        // order.
                        crewMemberEducationHistory.Add(new AlfaSalaryEducationHistoryRecord(educationHistoryRecordVidEduc,
                            educationHistoryRecordMain, educationHistoryRecordOrg, educationHistoryRecordEndDate,
                            new AlfaSalaryDocRecord(educationDocName, educationDocNumber, educationDocSer)));
                    }

                    List<AlfaSalaryPostHistoryRecord> crewMemberPostHistory = new List<AlfaSalaryPostHistoryRecord>();
                    // Positions are read from the POSTS_HISTORY container's POST children. Both
                    // the container and each entry's POST_BEGIN and POST_END blocks are required.
                    IEnumerable<XElement> postHistoryXmlElements =
                        crewMemberXmlElement.Element(XName.Get("POSTS_HISTORY")).Elements(XName.Get("POST"));
                    foreach (XElement postHistoryXmlElement in postHistoryXmlElements)
                    {
                        // A missing or non-numeric ID throws here, in the same way as TAB_NO on
                        // the next line.
                        int postHistoryRecordId = (int)postHistoryXmlElement.Element(XName.Get("ID"));
                        int postHistoryRecordTabNo = (int)postHistoryXmlElement.Element(XName.Get("TAB_NO"));

                        // The begin and end dates of a post are both required and parsed as dates.
                        // The order numbers and order dates are kept as the raw strings from the
                        // file.
                        DateTime postHistoryRecordPostBeginDate =
                            DateTime.Parse(
                                    $"{postHistoryXmlElement.Element(XName.Get("POST_BEGIN")).Element(XName.Get("DATE")).Value} 0:00", CultureInfo.CreateSpecificCulture("fr-FR"));
                        // ORDER and ORDER_DATE are optional. Missing ones become null strings
                        // inside the date-order record.
                        string postHistoryRecordPostBeginOrder = (string)postHistoryXmlElement
                            .Element(XName.Get("POST_BEGIN")).Element(XName.Get("ORDER"));
                        string postHistoryRecordPostBeginOrderDate = (string)postHistoryXmlElement
                            .Element(XName.Get("POST_BEGIN")).Element(XName.Get("ORDER_DATE"));

                        DateTime postHistoryRecordPostEndDate =
                            DateTime.Parse(
                                    $"{postHistoryXmlElement.Element(XName.Get("POST_END")).Element(XName.Get("DATE")).Value} 0:00", CultureInfo.CreateSpecificCulture("fr-FR"));
                        string postHistoryRecordPostEndOrder = (string)postHistoryXmlElement
                            .Element(XName.Get("POST_END")).Element(XName.Get("ORDER"));
                        string postHistoryRecordPostEndOrderDate = (string)postHistoryXmlElement
                            .Element(XName.Get("POST_END")).Element(XName.Get("ORDER_DATE"));

                        // Each history record pairs the begin and end blocks as two
                        // AlfaSalaryDateOrder values, each holding a date, an order number and an
                        // order date.
                        crewMemberPostHistory.Add(new AlfaSalaryPostHistoryRecord(postHistoryRecordId, postHistoryRecordTabNo,
                            new AlfaSalaryDateOrder(postHistoryRecordPostBeginDate, postHistoryRecordPostBeginOrder, postHistoryRecordPostBeginOrderDate),
                            new AlfaSalaryDateOrder(postHistoryRecordPostEndDate, postHistoryRecordPostEndOrder, postHistoryRecordPostEndOrderDate)));
                    }

                    // departments history
                    List<AlfaSalaryDepartmentHistoryRecord> departmentsHistory = new List<AlfaSalaryDepartmentHistoryRecord>();
                    // A missing DEPARTMENTS_HISTORY element throws NullReferenceException here and
                    // ends the whole import, even though the earlier histories were already
                    // parsed.
                    IEnumerable<XElement> departmentsHistoryXmlElements =
                        crewMemberXmlElement.Element(XName.Get("DEPARTMENTS_HISTORY")).Elements(XName.Get("DEPARTMENT"));
                    foreach (var departmentHistoryXmlElement in departmentsHistoryXmlElements)
                    {
                        // The department's external ID and TAB_NO are both required integers, read
                        // in the same way as in the position history.
                        int departmentHistoryRecordId = (int)departmentHistoryXmlElement.Element(XName.Get("ID"));
                        int departmentHistoryRecordTabNo = (int)departmentHistoryXmlElement.Element(XName.Get("TAB_NO"));

                        // For a department, the begin date is read from DATE_FROM while the end
                        // date is read from DATE.
                        DateTime departmentHistoryBeginDate =
                            DateTime.Parse(
                                    $"{departmentHistoryXmlElement.Element(XName.Get("DEPARTMENT_BEGIN")).Element(XName.Get("DATE_FROM")).Value} 0:00", CultureInfo.CreateSpecificCulture("fr-FR"));
                        string departmentHistoryBeginOrder = (string)departmentHistoryXmlElement
                            .Element(XName.Get("DEPARTMENT_BEGIN")).Element(XName.Get("ORDER"));
                        string departmentHistoryBeginOrderDate = (string)departmentHistoryXmlElement
                            .Element(XName.Get("DEPARTMENT_BEGIN")).Element(XName.Get("ORDER_DATE"));
                        // The end date is read from DEPARTMENT_END/DATE. This differs from the
                        // begin block, which uses DATE_FROM.
                        DateTime departmentHistoryEndDate =
                            DateTime.Parse(
                                    $"{departmentHistoryXmlElement.Element(XName.Get("DEPARTMENT_END")).Element(XName.Get("DATE")).Value} 0:00", CultureInfo.CreateSpecificCulture("fr-FR"));
                        string departmentHistoryEndOrder = (string)departmentHistoryXmlElement
                            .Element(XName.Get("DEPARTMENT_END")).Element(XName.Get("ORDER"));
                        string departmentHistoryEndOrderDate = (string)departmentHistoryXmlElement
                            .Element(XName.Get("DEPARTMENT_END")).Element(XName.Get("ORDER_DATE"));

                        departmentsHistory.Add(new AlfaSalaryDepartmentHistoryRecord(departmentHistoryRecordId, departmentHistoryRecordTabNo,
                            new AlfaSalaryDateOrder(departmentHistoryBeginDate, departmentHistoryBeginOrder, departmentHistoryBeginOrderDate),
                            new AlfaSalaryDateOrder(departmentHistoryEndDate, departmentHistoryEndOrder, departmentHistoryEndOrderDate)));
                    }

                    // The constructor receives the birthday and birthplace after the FIO history,
                    // matching the parameter order shown here rather than the order of the reads.
                    crewMembers.Add(new AlfaSalaryCrewmember(crewMemberId, crewMemberCodPredpr,
                        crewMemberSex, crewMemberFioHistory, crewMemberBirthday, crewMemberBirthplace,
                        crewMemberEducationHistory, crewMemberPostHistory, departmentsHistory));
                }

                // Employees are written only when at least one was parsed. Otherwise the "no data"
                // message is reported and the tables are not touched.
                if (crewMembers.Count > 0)
                {
                    // Writes all employees and their histories on one connection, then
                    // recalculates the calculated properties once.
                    WriteCrewMembersDataToDalritorTable(crewMembers, dbConnectionManager, sysUserRepository, model);

                    // The count is the number of CREW_MEMBER elements parsed. History rows are not
                    // included in it.
                    resultMessageText = string.Format(Properties.Resources.ProgressMessage_Import_DataFromFileLoadedSuccessfully, Path.GetFileName(sourceFileFullName), crewMembers.Count, "CrewMembers");
                }
                else
                {
                    resultMessageText = string.Format(Properties.Resources.Message_Import_NoDataInFile, Path.GetFileName(sourceFileFullName), "CrewMembers");
                }

            }
            catch (Exception e)
            {
                // Any failure, from reading the file through parsing to any SQL statement, ends up
                // here. Rows written before the failure are kept in the database.
                resultMessageText = string.Format(Properties.Resources.Message_Import_LoadDataFromFileFailed, Path.GetFileName(sourceFileFullName), e.Message, "CrewMembers");
                iconType = IconType.Error;
            }
            finally
            {
                // This caption names the result document attached to the closing log entry for
                // this employee import.
                string sourceFileDocumentCaption = string.Format(Properties.Resources.Import_ResultFileName, Path.GetFileName(sourceFileFullName), "CrewMembers");
                using (MemoryStream resultXmlDoc = CreateAlfaSalaryImportResultDocument(resultMessageText))
                {
                    WriteLogRecord(
                        resultMessageText,
                        sourceFileDocumentCaption,
                        resultXmlDoc.ToArray(),
                        entityManager, sysUserRepository, securityService,
                        uiEntityManager, fileTable);
                }

                // Always the final call. The dialog's icon reflects whether the catch block ran.
                uiApplicationService.ShowMessage(resultMessageText, Properties.Resources.MessageBox_ImportResult_Title, Dalritor.Core.Components.ButtonsType.Ok, iconType);
            }
        }
    }
}

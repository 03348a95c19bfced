/*
 * Searches the database for stored references to entities that no longer exist and builds a SQL
 * script that would repair them, then writes the script to the log. After the user confirms, a
 * long operation walks every entity type that has a physical table. ProcessType visits each
 * property: array properties go to CheckArrayForDanglingReferences, reference-typed properties go
 * to CheckPropertyForDanglingReferences, and embedded or additional types recurse back into
 * ProcessType. Each check runs a select with a left outer join to find missing targets. The update
 * and delete statements are only appended to the shared script builder and are not run here.
 */
using System;
using Dalritor.Wpf.Controls.Core;
using System.Data;
using System.Linq;
using System.Text;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Core.Common;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using CommandDescription = Dalritor.Core.DataStruct.EF.CommandDescription;
using IProperty = Dalritor.Core.DataStruct.IProperty;

namespace Dalritor.Wpf.Controls.AppCommands
{
    public class BrokenEntitiesAppCommand : AppCommandBase
    {
        /// <summary>
        /// Used both inside the confirmation question and as the title of the long operation.
        /// </summary>
        private const string OPERATION_TITLE = "Поиск некорректных сущностей";

        private readonly IDataStructService _dataStructService;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly ILogService _logService;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IUIApplicationService _uiApplicationService;

        public BrokenEntitiesAppCommand(CommandDescription commandDescription
            , ISecurityService securityService
            , IDataStructService dataStructService
            , ISqlAdapter sqlAdapter
            , ILogService logService
            , ILongOperationExecutor longOperationExecutor
            , IUIApplicationService uiApplicationService)
            : base ("WpfControlsModule", commandDescription)
        {
            _dataStructService = dataStructService;
            _sqlAdapter = sqlAdapter;
            _logService = logService;
            _longOperationExecutor = longOperationExecutor;
            _uiApplicationService = uiApplicationService;

            // The availability check asks the security service each time it runs, so the command
            // follows the current login and rights.
            Command = new RelayCommand(FindBrokenEntities, () => securityService.IsAuthenticated() &&
                                                                securityService.IsSecurityAllowed(SecurityObject.FindBrokenEntitiesSO, SecurityRightTypes.ExecuteSecurityRight));
        }

        public override RelayCommand Command { get; }

        /// <summary>
        /// Returns at once when the user does not answer Yes. Otherwise it awaits the script built
        /// inside the long operation and hands it to the log service as a data-changing transaction
        /// entry.
        /// </summary>
        public async void FindBrokenEntities()
        {
            if (_uiApplicationService.ShowMessageDialog(string.Format(Dalritor.Common.Resource.Properties.Resources.Messages_LongOperationConfirmQuestion, OPERATION_TITLE), Dalritor.Common.Resource.Properties.Resources.Messages_ConfirmCaption, ButtonsType.YesNo, IconType.Question) != DalritorDialogResult.Yes)
            {
                return;
            }
            
            // Only the script text is kept; brokenEntitiesDescription collects descriptions that are
            // not used after the loop.
            string result = await _longOperationExecutor.ExecuteTaskAsync(status =>
                                                                      {
                                                                          status.Title = OPERATION_TITLE;
                                                                          // No progress count is reported, so the status stays
                                                                          // indeterminate for the whole scan.
                                                                          status.Indeterminate = true;
                                                                          var sb = new StringBuilder();
                                                                          sb.AppendLine("-- Обнуление записей данных сущностей, у которых в БД есть ссылки на несуществующие объекты");
                                                                          sb.AppendLine();
                                                                          var brokenEntitiesDescription = new StringBuilder();

                                                                          foreach (var type in _dataStructService.GetModel().GetEntityTypes().Where(t => t.HasPhysicalTable()))
                                                                          {
                                                                              // isInherited starts as null, so each top-level
                                                                              // property decides by its own IsInherited flag. The
                                                                              // type is passed as both current and original type
                                                                              // because at this level they coincide, and its rows
                                                                              // are read from its view, for example
                                                                              // [model].[vOrder] for a type named Order.
                                                                              ProcessType(type, type, $"[model].[v{type.Name}]", isInherited: null, brokenEntitiesDescription: brokenEntitiesDescription, sqlScriptText: sb);
                                                                          }
                                                                          return sb.ToString();
                                                                      });

            _logService.AddLogAction(LogAction.DataChangingTransactionCompleted, result);
        }

        /// <summary>
        /// Visits every property of currentType. originalType is the entity that owns the rows and
        /// is null for an additional type stored in an array table; tableName is where those rows
        /// live; propertyPrefix holds the embedded path to the columns. A property that is both an
        /// array and reference-typed goes through both checks.
        /// </summary>
        private void ProcessType(EntityType currentType, EntityType originalType, string tableName, bool? isInherited, StringBuilder brokenEntitiesDescription, StringBuilder sqlScriptText, string propertyPrefix = "")
        {
            foreach (var prop in currentType.GetProperties())
            {
                if (prop.IsArrayTypeProperty())
                {
                    // A value already set by an outer call wins over the property's own flag, so
                    // everything nested under one property shares that property's inherited state.
                    CheckArrayForDanglingReferences(prop, originalType, tableName, isInherited ?? prop.IsInherited, brokenEntitiesDescription, sqlScriptText, propertyPrefix);
                }
                if (prop.PropertyType.IsReferenceType)
                {
                    CheckPropertyForDanglingReferences(prop, originalType, tableName, isInherited ?? prop.IsInherited, brokenEntitiesDescription, sqlScriptText, propertyPrefix);
                }
            }
        }

        private void CheckArrayForDanglingReferences(IRuntimePropertyInfo property,
                                                     EntityType originalType,
                                                     string tableName,
                                                     bool isInherited,
                                                     StringBuilder brokenEntitiesDescription,
                                                     StringBuilder sqlScriptText,
                                                     string propertyPrefix)
        {
            // ProcessType is called with a null originalType for additional types held in array
            // tables, so an array property inside such a type ends here with an exception.
            if (originalType == null)
            {
                throw new Exception($"Не поддерживается массивная ссылка ({property.Name}) в дополнитульном типе");
            }

            // Calculated and inherited array properties are skipped entirely, including any
            // recursion into their element type.
            if (property.IsCalculatedProperty() || isInherited)
            {
                return;
            }

            string currentPropertyName = propertyPrefix + property.Name;
            string originalTypeName = originalType.Name;
            string propertyTypeName = property.GetArrayElementType().Name;

            // For property "Items" on "Order" with element type "Item" this gives
            // [dalritor].[Array_Items_Order_Item].
            string tableNameArray = $"[dalritor].[Array_{currentPropertyName}_{originalTypeName}_{propertyTypeName}]";

            // First pass: finds rows of the array table whose owner column <Owner>_Id1 matches no
            // UID in the owner's view.
            string sqlQuery = $@"select a.[UID], a.[{originalTypeName}_Id1] as [RefUID1]
from {tableNameArray} a
left outer join [model].[v{originalTypeName}] t1 on t1.[UID] = a.[{originalTypeName}_Id1]
where t1.[UID] is null
";

            foreach (DataRow row in _sqlAdapter.ExecuteQueryToDatatable(sqlQuery).Rows)
            {
                string arrayRowUID = row["UID"].ToString();
                string refUID1 = row["RefUID1"].ToString();

                var brokenText = $"Тип \"{originalType.DisplayName}\", массивное свойство \"{property.Caption}\", имеется запись (UID={arrayRowUID}), привязанная к удалённой сущности (UID={refUID1})";
                brokenEntitiesDescription.AppendLine(brokenText);

                // Each orphaned link row gets its own delete by UID, followed by GO, so every
                // statement runs as a separate batch when the script is executed in SQL Server
                // tools.
                string sql = $@"-- {brokenText}
delete from {tableNameArray}
where [UID] = '{arrayRowUID}';";
                sqlScriptText.AppendLine(sql);
                sqlScriptText.AppendLine("GO");
                sqlScriptText.AppendLine();
            }

            // When the element type is an additional entity type, its rows live in the array table
            // itself. Its properties are then checked there with no original type and an empty
            // prefix. Otherwise the second end of each link is checked.
            var arrayType = property.GetArrayElementType();
            if (arrayType.IsAdditionalEntityType())
            {
                ProcessType(arrayType, null, tableNameArray, isInherited, brokenEntitiesDescription, sqlScriptText);
            }
            else
            {
                // Second pass, mirroring the first: finds link rows whose <Element>_Id2 points to
                // a UID that is missing from [model].[v<Element>], and deletes each one the same
                // way.
                sqlQuery = $@"select a.[UID], a.[{propertyTypeName}_Id2] as [RefUID2]
from {tableNameArray} a
left outer join [model].[v{propertyTypeName}] t2 on t2.[UID] = a.[{propertyTypeName}_Id2]
where t2.[UID] is null
";
                foreach (DataRow row in _sqlAdapter.ExecuteQueryToDatatable(sqlQuery).Rows)
                {
                    string arrayRowUID = row["UID"].ToString();
                    string refUID2 = row["RefUID2"].ToString();

                    var brokenText = $"Тип \"{originalType.DisplayName}\", массивное свойство \"{property.Caption}\", имеется запись (UID={arrayRowUID}), ссылающаяся на удалённую сущность (UID={refUID2})";
                    brokenEntitiesDescription.AppendLine(brokenText);

                    string sql = $@"-- {brokenText}
delete from {tableNameArray}
where [UID] = '{arrayRowUID}';";
                    sqlScriptText.AppendLine(sql);
                    sqlScriptText.AppendLine("GO");
                    sqlScriptText.AppendLine();
                }
            }
        }

        private void CheckPropertyForDanglingReferences(IRuntimePropertyInfo property,
                                                        EntityType originalType,
                                                        string tableName,
                                                        bool? isInherited,
                                                        StringBuilder brokenEntitiesDescription,
                                                        StringBuilder sqlScriptText,
                                                        string propertyPrefix)
        {
            // Embedded properties are expanded against the same table, with the prefix extended by
            // the property name and a dot, so City inside Address is read from column
            // [Address.City].
            if (property.IsEmbeddedProperty())
            {
                ProcessType(property.PropertyType, originalType, tableName, isInherited, brokenEntitiesDescription, sqlScriptText, $"{propertyPrefix}{property.Name}.");
                return;
            }

            string currentPropertyName = propertyPrefix + property.Name;
            // Inside an additional type, where there is no original type, a calculated property is
            // read from a column with a _Persistent suffix; Total becomes [Total_Persistent].
            if(originalType == null && property.IsCalculatedProperty())
                currentPropertyName += "_Persistent";
            string propertyTypeName = $"[model].[v{property.PropertyType.Name}]";

            string refUIDName = currentPropertyName;
            
            // The Name column is selected only when there is an original type; for rows of an
            // array table the entity name in the message stays empty.
            string userNameColumnSql = originalType != null
                ? " t.[Name],"
                : "";

            // Reports rows whose reference column is set but whose target UID has no row in the
            // referenced type's view. Rows with a null reference never match.
            string sqlQuery = $@"
select t.[UID],{userNameColumnSql} t.[{currentPropertyName}]
from {tableName} t
left outer join {propertyTypeName} rt
on t.[{refUIDName}] = rt.[UID]
where t.[{refUIDName}] is not null AND rt.[UID] is null;
";
            foreach (DataRow row in _sqlAdapter.ExecuteQueryToDatatable(sqlQuery).Rows)
            {
                string currentUID = row["UID"].ToString();
                string currentName = originalType != null
                    ? row["Name"].ToString()
                    : "";
                string wrongRefUID = row[refUIDName].ToString();

                // Without an original type, the table name is shown in place of the type name.
                var brokenText = $@"Тип ""{originalType?.DisplayName ?? tableName}"", сущность ""{currentName}"" (UID=""{currentUID}"") ссылается свойством ""{property.Caption}"" на сущность (UID=""{wrongRefUID}""), которой нет в БД.";
                brokenEntitiesDescription.AppendLine(brokenText);

                // The repair clears the broken reference by setting the column to NULL, and the
                // row itself is kept.
                string sql = $@"-- {brokenText}
update {tableName}
set [{refUIDName}] = NULL
where [UID] = '{currentUID}';";
                sqlScriptText.AppendLine(sql);
                sqlScriptText.AppendLine("GO");
                sqlScriptText.AppendLine();
            }
        }
    }
}

/*
 * Finds entities whose stored references point to missing entities and builds a SQL script that
 * would delete those entities from every table of their type hierarchy, then logs the script after
 * the user confirms. It follows the same path as the nulling command. A long operation walks every
 * entity type with a physical table, ProcessType visits the reference-typed properties and
 * recurses through embedded ones, and CheckPropertyForDanglingReferences runs one left-join select
 * per property. Array properties are not examined. The delete statements are only collected into
 * the script and are not run here.
 */
using System;
using System.Windows;
using Dalritor.Wpf.Controls.Core;
using System.Collections.Generic;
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
    public class BrokenEntitiesDeleteAppCommand : AppCommandBase
    {
        private readonly IDataStructService _dataStructService;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly ILogService _logService;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IUIApplicationService _uiApplicationService;

        private const string OPERATION_TITLE = "Поиск некорректных сущностей";

        public BrokenEntitiesDeleteAppCommand(CommandDescription commandDescription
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

            // Guarded by the same security object and right as the command that nulls references.
            Command = new RelayCommand(FindBrokenEntities, () => securityService.IsAuthenticated() &&
                                                                securityService.IsSecurityAllowed(SecurityObject.FindBrokenEntitiesSO, SecurityRightTypes.ExecuteSecurityRight));
        }

        public override RelayCommand Command { get; }

        public async void FindBrokenEntities()
        {
            if (_uiApplicationService.ShowMessageDialog(string.Format(Dalritor.Common.Resource.Properties.Resources.Messages_LongOperationConfirmQuestion, OPERATION_TITLE), Dalritor.Common.Resource.Properties.Resources.Messages_ConfirmCaption, ButtonsType.YesNo, IconType.Question) != DalritorDialogResult.Yes)
            {
                return;
            }
            
            string result = await _longOperationExecutor.ExecuteTaskAsync(status =>
            {
                status.Title = OPERATION_TITLE;
                status.Indeterminate = true;
                var sb = new StringBuilder();
                sb.AppendLine("-- Удаление сущностей, у которых в БД есть ссылки на несуществующие объекты");
                sb.AppendLine();
                var brokenEntitiesDescription = new StringBuilder();

                foreach (var type in _dataStructService.GetModel().GetEntityTypes().Where(t => t.HasPhysicalTable()))
                {
                    // Each type is its own original type, and its view [model].[v<Name>] is
                    // queried directly, so no table name is passed along.
                    ProcessType(type, type,  isInherited: null, brokenEntitiesDescription: brokenEntitiesDescription, sqlScriptText: sb);
                }
                return sb.ToString();
            });

            _logService.AddLogAction(LogAction.DataChangingTransactionCompleted, result);
        }

        /// <summary>
        /// Embedded properties keep the same original type, so every column is read from that
        /// type's view, with the dotted prefix naming the embedded path.
        /// </summary>
        private void ProcessType(EntityType currentType, EntityType originalType, bool? isInherited, StringBuilder brokenEntitiesDescription, StringBuilder sqlScriptText, string propertyPrefix = "")
        {
            foreach (var prop in currentType.GetProperties())
            {
                if (prop.PropertyType.IsReferenceType)
                {
                    CheckPropertyForDanglingReferences(prop, originalType, isInherited ?? prop.IsInherited, brokenEntitiesDescription, sqlScriptText, propertyPrefix);
                }
            }
        }

        private void CheckPropertyForDanglingReferences(IRuntimePropertyInfo property,
                                                        EntityType originalType,
                                                        bool? isInherited,
                                                        StringBuilder brokenEntitiesDescription,
                                                        StringBuilder sqlScriptText,
                                                        string propertyPrefix)
        {
            // The original type names both the view that is searched and the hierarchy that rows
            // are deleted from. Every call here passes the top-level type through.
            if (originalType == null)
            {
                throw new ArgumentNullException(nameof(originalType));
            }
            if (property.IsEmbeddedProperty())
            {
                // The prefix is extended for the recursion, so City inside Address is read from
                // column [Address.City].
                ProcessType(property.PropertyType, originalType, isInherited, brokenEntitiesDescription, sqlScriptText, $"{propertyPrefix}{property.Name}.");
                return;
            }


            // Materialized once per property, before the row loop, so every broken row reuses the
            // same list of hierarchy types that have physical tables.
            var doPropertyTypeArray = GetTableParentsAndChildren(originalType).ToArray();

            string currentPropertyName = propertyPrefix + property.Name;
            string propertyTypeName = $"[model].[v{property.PropertyType.Name}]";
            
            // Selects rows of the original type's view whose reference is set but whose target UID
            // is missing from the referenced type's view.
            string sqlQuery = $@"
select t.[UID], t.[Name], t.[{currentPropertyName}]
from [model].[v{originalType.Name}] t
left outer join {propertyTypeName} rt
on t.[{currentPropertyName}] = rt.[UID]
where t.[{currentPropertyName}] is not null AND rt.[UID] is null;
";
            foreach (DataRow row in _sqlAdapter.ExecuteQueryToDatatable(sqlQuery).Rows)
            {
                string currentUID = row["UID"].ToString();
                string currentName = row["Name"].ToString();
                string wrongRefUID = row[currentPropertyName].ToString();

                var brokenText = $@"Тип ""{originalType.DisplayName}"", сущность ""{currentName}"" (UID=""{currentUID}"") ссылается свойством ""{property.Caption}"" на сущность (UID=""{wrongRefUID}""), которой нет в БД.";
                brokenEntitiesDescription.AppendLine(brokenText);

                // Writes one comment line per broken entity, then one delete per hierarchy table,
                // then a single GO, so all deletes for that entity form one batch. A type with one
                // parent and one child, all with tables, gets three deletes by the same UID.
                sqlScriptText.AppendFormat("-- {0}\n", brokenText);
                foreach (var doPropType in doPropertyTypeArray)
                {
                    // Deletes target [model].[<Name>] by the entity's UID, not the v-prefixed view
                    // used for the search.
                    string sql = $"delete from [model].[{doPropType.Name}] where [UID] = '{currentUID}';";
                    sqlScriptText.AppendLine(sql);
                }
                sqlScriptText.AppendLine("GO");
                sqlScriptText.AppendLine();
            }
        }

        /// <summary>
        /// Includes the type itself with its parents and children, keeping only those that have a
        /// physical table. The order is whatever GetChildAndParentTypesAndSelf yields.
        /// </summary>
        private IEnumerable<EntityType> GetTableParentsAndChildren(EntityType type)
        {
            return type.GetChildAndParentTypesAndSelf().Where(t => t.HasPhysicalTable());
        }
    }
}

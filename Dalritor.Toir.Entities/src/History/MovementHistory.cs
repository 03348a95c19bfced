/*
 * Stores one movement record for a structure element, the ActionTarget: an installation, a removal
 * to a warehouse or a relocation. Static helpers read and create such records. Reading works in
 * one of two ways: one entity-manager call loads every record for a set of targets, or a raw SQL
 * query first picks the UIDs of the newest records per target up to a date, which the entity
 * manager then loads as full entities. The Create methods fill new entities and leave
 * Peremeschenie_zaregistrirovanno false; UpdatePropertiesBeforeSave later sets it true and builds
 * Name from Action. OnBeforeDelete refuses to delete a target's only dated record or its newest
 * one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dalritor.Core;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.QueryBuilder;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.Exceptions;
using Dalritor.Toir.Entities.Logic;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Core.Helpers;
using System.Data.Common;

namespace Dalritor.Toir.Entities.History
{
    /// <summary>
    /// История перемещения авиаЭСУ и КИ, установленных на ВС.
    /// </summary>
    public class MovementHistory : BaseHistory
    {
        #region Query Const

        /// <summary>
        /// Parameter names used in GET_HISTORY_SLICE_QUERY; each must match its @ name in the query
        /// text exactly, because GetHistorySlice binds values by these strings.
        /// </summary>
        private const string GET_HISTORY_SLICE_PARAMETER_SLICE_DATE = "@SliceDate";
        private const string GET_HISTORY_SLICE_PARAMETER_ACTION_TARGETS = "@ActionTargetsTvp";
        private const string GET_HISTORY_SLICE_PARAMETER_SLICE_THICKNESS = "@SliceThickness";
        private const string ROW_NUMBER_COLUMN_NAME = "__row_number";

        private const string GET_HISTORY_SLICE_QUERY =
            "\r\nSELECT [UID]" +
            "\r\nFROM (SELECT [UID], " +
            "\r\n             ROW_NUMBER() OVER (PARTITION BY [Objekt_peremescheniya] " +
            "\r\n                                ORDER BY [Data_peremescheniya_Persistent] DESC) AS [__row_number]" +
            "\r\n      FROM [model].[Istoriya_peremescheniya_AiKI]" +
            "\r\n\t  WHERE [Data_peremescheniya_Persistent] <= @SliceDate" +
            "\r\n            AND [Objekt_peremescheniya] IN " +
            "\r\n                (SELECT [UID] FROM @ActionTargetsTvp)" +
            "\r\n     ) MovementHistory" +
            "\r\nWHERE MovementHistory.[__row_number] <= @SliceThickness";

        #endregion Query Const

        #region PropertyInfo
		
        /// <summary>
        /// Причины снятия/установки
        /// </summary>
        public static IModelPropertyInfo CauseOfInstallationOrRemovalPropertyInfo { get; internal set; }

        /// <summary>
        /// Инвентарный номер
        /// </summary>
        public static IModelPropertyInfo InventoryNumberPropertyInfo { get; internal set; }
        
        /// <summary>
        /// Место хранения
        /// </summary>
        public static IModelPropertyInfo StorageSitePropertyInfo { get; internal set; }

        /// <summary>
        /// Установлен на ВС
        /// </summary>
        public static IModelPropertyInfo InstalledOnAircraftPropertyInfo { get; internal set; }

        /// <summary>
        /// Акт снятия/установки
        /// </summary>
        public static IModelPropertyInfo InstallationOrRemovalActPropertyInfo { get; internal set; }

        /// <summary>
        /// Объект перемещения
        /// </summary>
        public static IModelPropertyInfo ActionTargetPropertyInfo { get; internal set; }

        /// <summary>
        /// Действие
        /// </summary>
        public static IModelPropertyInfo ActionPropertyInfo { get; internal set; }

        /// <summary>
        /// Объект типовой структуры - место в составе
        /// </summary>
        public static IModelPropertyInfo PlacementInStandardStructurePropertyInfo { get; internal set; }

        /// <summary>
        /// Кодсобытия
        /// </summary>
        public static IModelPropertyInfo Kod_sobitiyaPropertyInfo { get; internal set; }

        /// <summary>
        /// Снят с ВС
        /// </summary>
        public static IModelPropertyInfo Snyat_s_VSPropertyInfo { get; internal set; }

        /// <summary>
        /// Текущее состояние изделия 
        /// </summary>
        public static IModelPropertyInfo StateClassifierPropertyInfo { get; internal set; }

        /// <summary>
        /// Место установки
        /// </summary>
        public static IModelPropertyInfo Mesto_ustanovkiPropertyInfo { get; internal set; }

        /// <summary>
        /// Перемещение заркгистрировано
        /// </summary>
        public static IModelPropertyInfo Peremeschenie_zaregistrirovannoPropertyInfo { get; internal set; }

        /// <summary>
        /// Время перемещения
        /// </summary>
        public static IModelPropertyInfo Data_peremescheniyaPropertyInfo { get; internal set; }

        #endregion

        #region PropertyValue

        /// <summary>
        /// Причины снятия/установки
        /// </summary>
        public string CauseOfInstallationOrRemoval
        {
            // Every accessor below follows one pattern: it reads or writes the base entity's value
            // under a static descriptor and casts on read, so a stored value of another type
            // throws InvalidCastException in the getter.
            get { return (string)this[CauseOfInstallationOrRemovalPropertyInfo]; }
            set { this[CauseOfInstallationOrRemovalPropertyInfo] = value; }
        }

        /// <summary>
        /// Инвентарный номер
        /// </summary>
        public string InventoryNumber
        {
            get { return (string)this[InventoryNumberPropertyInfo]; }
            set { this[InventoryNumberPropertyInfo] = value; }
        }

        /// <summary>
        /// Место хранения
        /// </summary>
        public Warehouse StorageSite
        {
            get { return (Warehouse)this[StorageSitePropertyInfo]; }
            set { this[StorageSitePropertyInfo] = value; }
        }

        /// <summary>
        /// Установлен на ВС
        /// </summary>
        public Aircraft InstalledOnAircraft
        {
            // Set from the place's aircraft on install and cleared on removal; when it is null,
            // the install name falls back to Mesto_ustanovki.
            get { return (Aircraft)this[InstalledOnAircraftPropertyInfo]; }
            set { this[InstalledOnAircraftPropertyInfo] = value; }
        }

        /// <summary>
        /// Акт снятия/установки
        /// </summary>
        public KartochkaAktaSnyatiyaUstanovki InstallationOrRemovalAct
        {
            get { return (KartochkaAktaSnyatiyaUstanovki)this[InstallationOrRemovalActPropertyInfo]; }
            set { this[InstallationOrRemovalActPropertyInfo] = value; }
        }

        /// <summary>
        /// Объект перемещения
        /// </summary>
        public BaseElementOfRealToirObjectStructure ActionTarget
        {
            get { return (BaseElementOfRealToirObjectStructure)this[ActionTargetPropertyInfo]; }
            set { this[ActionTargetPropertyInfo] = value; }
        }

        /// <summary>
        /// Действие
        /// </summary>
        public string Action
        {
            get { return (string)this[ActionPropertyInfo]; }
            set { this[ActionPropertyInfo] = value; }
        }

        /// <summary>
        /// Объект типовой структуры - место в составе
        /// </summary>
        public IncludedInToirObjectStructure PlacementInStandardStructure
        {
            get { return (IncludedInToirObjectStructure)this[PlacementInStandardStructurePropertyInfo]; }
            set { this[PlacementInStandardStructurePropertyInfo] = value; }
        }

        /// <summary>
        /// Кодсобытия
        /// </summary>
        public Klassifikator_sobitij Kod_sobitiya
        {
            get { return (Klassifikator_sobitij)this[Kod_sobitiyaPropertyInfo]; }
            set { this[Kod_sobitiyaPropertyInfo] = value; }
        }

        /// <summary>
        /// Снят с ВС
        /// </summary>
        public Aircraft Snyat_s_VS
        {
            get { return (Aircraft)this[Snyat_s_VSPropertyInfo]; }
            set { this[Snyat_s_VSPropertyInfo] = value; }
        }

        /// <summary>
        /// Текущее состояние изделия 
        /// </summary>
        public StateClassifier StateClassifier
        {
            get { return (StateClassifier)this[StateClassifierPropertyInfo]; }
            set { this[StateClassifierPropertyInfo] = value; }
        }

        /// <summary>
        /// Место установки
        /// </summary>
        public BaseRealToirObject Mesto_ustanovki
        {
            get { return (BaseRealToirObject)this[Mesto_ustanovkiPropertyInfo]; }
            set { this[Mesto_ustanovkiPropertyInfo] = value; }
        }

        /// <summary>
        /// Перемещение заркгистрировано
        /// </summary>
        public bool? Peremeschenie_zaregistrirovanno
        {
            // False on records built by the Create methods; UpdatePropertiesBeforeSave sets it to
            // true.
            get { return (bool?)this[Peremeschenie_zaregistrirovannoPropertyInfo]; }
            set { this[Peremeschenie_zaregistrirovannoPropertyInfo] = value; }
        }

        /// <summary>
        /// Время перемещения
        /// </summary>
        public DateTime? Data_peremescheniya
        {
            // OnBeforeDelete drops records where this is null before ordering a target's history,
            // so an undated record is never treated as the newest.
            get { return (DateTime?)this[Data_peremescheniyaPropertyInfo]; }
            set { this[Data_peremescheniyaPropertyInfo] = value; }
        }


        #endregion

        #region ElementNames

        /// <summary>
        /// Содержит имена свойств по умолчанию.
        /// </summary>
        public new class PropertyName : BaseHistory.PropertyName
        {
            /// <summary>
            /// Stored property names, several of which differ from the C# property names
            /// (ActionTarget is Objekt_peremescheniya), so filters must use these constants rather
            /// than nameof.
            /// </summary>
            public const string CauseOfInstallationOrRemoval = "Prichina_snyatiya_ustanovki";
            public const string InventoryNumber = "Inventarnij_nomer";
            public const string StorageSite = "Mesto_skladirovaniya";
            public const string InstalledOnAircraft = "Ustanovlen_na_VS";
            public const string InstallationOrRemovalAct = "Akt_snyatiya_ustanovki";
            /// <summary>
            /// Objekt_peremescheniya is also the column the slice query partitions and filters by,
            /// and the name GetHistoryItemsForTargets filters on.
            /// </summary>
            public const string ActionTarget = "Objekt_peremescheniya";
            public const string Action = "Dejstvie";
            public const string PlacementInStandardStructure = "Mesto_v_sostave";
            public const string Kod_sobitiya = "Kod_sobitiya";
            public const string Snyat_s_VS = "Snyat_s_VS";
            public const string StateClassifier = "Tekuschee_sostoyanie_izdeliya_1";
            public const string Mesto_ustanovki = "Mesto_ustanovki";
            public const string Peremeschenie_zaregistrirovanno = "Peremeschenie_zaregistrovanno";
            public const string Data_peremescheniya = "Data_peremescheniya";
        }



        /// <summary>
        /// Values stored in Action; UpdatePropertiesBeforeSave compares Action with these exact
        /// strings, and any other value, null included, makes it throw.
        /// </summary>
        public static class ActionValue
        {
            public const string INSTALL = "Установка";
            public const string UNINSTALL = "Снятие";
            public const string RELOCATION = "Перемещение";
        }


        #endregion

        #region Type Const
        /// <summary>
        /// Equals the table name read by GET_HISTORY_SLICE_QUERY.
        /// </summary>
        public const string Type = "Istoriya_peremescheniya_AiKI";
        #endregion Type Const


        /// <summary>
        /// Loads every movement record whose ActionTarget is one of the given targets, with no date
        /// limit, and includes records of derived entity types.
        /// </summary>
        public static IEnumerable<MovementHistory> GetHistoryItemsForTargets(
            IEnumerable<BaseElementOfRealToirObjectStructure> targets, IEntityManager entityManager, IModel model
        )
        {
            // targets is enumerated once, here, by ToArray.
            Expression expressionActionTargets = Expression.In(
                Expression.EntityProperty(PropertyName.ActionTarget),
                targets.ToArray()
            );

            RetrieveOptions<MovementHistory> options = new RetrieveOptions<MovementHistory>(model)
            {
                Filter = expressionActionTargets,
                LoadAllChildTypes = true
            };

            IEnumerable<MovementHistory> movementHistoryForTargets =
                entityManager.GetEntities<MovementHistory>(options);

            return movementHistoryForTargets;
        }


        /// <summary>
        /// Выборка актуальной истории перемещения по заданным объектам перемещения.
        /// </summary>
        /// <param name="onDate">Срез состояния на дату</param>
        /// <param name="actionTargets">Объекты воздействия (Перемещаемые)</param>
        /// <param name="dbConnectionManager">Менеджер подключения</param>
        /// <param name="entityManager">Менеджер создания сущностей</param>
        /// <param name="model">Модель данных</param>
        /// <param name="sliceThickness">Глубина в историю по каждому объекту перемещения</param>
        /// <returns>Перечень историй перемещения для заданных объектов перемещения.</returns>
        public static IEnumerable<MovementHistory> GetHistorySlice(
            DateTime onDate, IEnumerable<BaseElementOfRealToirObjectStructure> actionTargets,
            IDbConnectionManager dbConnectionManager, IEntityManager entityManager, IModel model, int sliceThickness = 1
        )
        {
            // One-column table whose UID column is what the query reads from @ActionTargetsTvp.
            DataTable targetsDataTable = new DataTable() { Columns = { { "UID", typeof(Guid) } } };

            foreach (BaseElementOfRealToirObjectStructure action in actionTargets)
            {
                // Targets whose Uid yields no Guid are skipped, so they never reach the query and
                // get no history back.
                if (action.Uid.MaybeGetGuid() is Guid uidGuid)
                {
                    targetsDataTable.Rows.Add(uidGuid);
                }
            }

            DataSet historyItemsDataSet = new DataSet();

            // The connection is opened only if the manager returns it closed, and it is disposed
            // at the end of the using block.
            using (SqlConnection connection = (SqlConnection)dbConnectionManager.GetConnectionForUsings())
            {
                if (connection.State != ConnectionState.Open)
                {
                    connection.Open();
                }

                SqlCommand command = new SqlCommand
                {
                    CommandType = CommandType.Text,
                    CommandText = GET_HISTORY_SLICE_QUERY,
                    Connection = connection,
                    CommandTimeout = dbConnectionManager.SqlCommandTimeout
                };

                // AddWithValue infers the SQL types from the CLR values: a date-time for onDate
                // and an int for sliceThickness.
                command.Parameters.AddWithValue(GET_HISTORY_SLICE_PARAMETER_SLICE_DATE, onDate);
                command.Parameters.AddWithValue(GET_HISTORY_SLICE_PARAMETER_SLICE_THICKNESS, sliceThickness);

                // A Structured parameter sends the whole DataTable as a table-valued parameter, so
                // the server must define the table type dbo.UidList with a column that accepts the
                // Guid UID values.
                SqlParameter parameterActionTargets = new SqlParameter(
                    GET_HISTORY_SLICE_PARAMETER_ACTION_TARGETS, SqlDbType.Structured)
                {
                    TypeName = "dbo.UidList",
                    Value = targetsDataTable
                };

                command.Parameters.Add(parameterActionTargets);
                // Fill runs the query and places its single result set in Tables[0] of the data
                // set.
                new SqlDataAdapter(command).Fill(historyItemsDataSet);
            }

            // Only UIDs come back from SQL; each is converted to a UniqueIdentifierGuid for the
            // second lookup.
            List<UniqueIdentifierGuid> historyUidList = historyItemsDataSet.Tables[0].Rows
                .Cast<DataRow>().Select(r => UniqueIdentifierGuid.FromObject(r["UID"])).ToList();

            // A second round trip through the entity manager loads the full records, with all
            // properties and derived types, for the UIDs the query picked.
            RetrieveOptions<MovementHistory> options = new RetrieveOptions<MovementHistory>(model)
            {
                UidList = historyUidList,
                LoadAllChildTypes = true,
                LoadAllProperties = true
            };

            return entityManager.GetEntities<MovementHistory>(options);
        }


        /// <summary>
        /// История, создаваемая при снятии авиаЭСУ / КИ с ВС на склад.
        /// </summary>
        /// <param name="aiki">Деталь или сборка - снимаемые авиаЭСУ / КИ.</param>
        /// <param name="aircraft">Борт, с которого снимают авиаЭСУ / КИ.</param>
        /// <param name="warehouse">Склад, на который устанавливают авиаЭСУ / КИ.</param>
        /// <param name="dateTime">Дата снятия</param>
        /// <param name="entityManager">Менеджер создания сущностей.</param>
        /// <returns>История снятия авиаЭСУ / КИ с ВС на склад.</returns>
        public static MovementHistory CreateUninstallAikiFromAircraft(BaseRealToirObject aiki, Aircraft aircraft,
            Warehouse warehouse, DateTime dateTime, IEntityManager entityManager)
        {
            // Builds a removal record: Snyat_s_VS names the aircraft, StorageSite names the
            // warehouse, and both installation fields are cleared.
            MovementHistory movement = entityManager.CreateEntity<MovementHistory>();

            movement.Data_peremescheniya = dateTime;
            movement.Snyat_s_VS = aircraft;
            // The cast throws InvalidCastException when aiki is not a
            // BaseElementOfRealToirObjectStructure; a null aiki passes the cast but throws
            // NullReferenceException on the next line.
            movement.ActionTarget = (BaseElementOfRealToirObjectStructure)aiki;
            movement.InventoryNumber = aiki.InventoryNumber;
            movement.InstalledOnAircraft = null;
            movement.Mesto_ustanovki = null;
            movement.Action = ActionValue.UNINSTALL;
            movement.StorageSite = warehouse;
            // Stays false until UpdatePropertiesBeforeSave marks the record as registered.
            movement.Peremeschenie_zaregistrirovanno = false;

            return movement;
        }


        /// <summary>
        /// История, создаваемая при установке авиаЭСУ / КИ на ВС.
        /// </summary>
        /// <param name="aiki">Деталь или сборка - устанавливаемое авиаЭСУ / КИ.</param>
        /// <param name="placeForDetail">Простое место в составе для детали или сборки, на которое устанавливают авиаЭСУ / КИ.</param>
        /// <param name="dateTime">Дата установки</param>
        /// <param name="entityManager">Менеджер создания сущностей.</param>
        /// <returns>История установки авиаЭСУ / КИ на ВС.</returns>
        public static MovementHistory CreateInstallAikiOnAircraft(BaseRealToirObject aiki,
            SimplePlaceForDetail placeForDetail, DateTime dateTime, IEntityManager entityManager)
        {
            // Builds an installation record whose aircraft, parent object and structure place all
            // come from placeForDetail, so a null placeForDetail throws NullReferenceException.
            MovementHistory movement = entityManager.CreateEntity<MovementHistory>();

            movement.Data_peremescheniya = dateTime;
            movement.Snyat_s_VS = null;
            movement.ActionTarget = (BaseElementOfRealToirObjectStructure)aiki;
            movement.Action = ActionValue.INSTALL;
            movement.StorageSite = null;
            movement.InventoryNumber = aiki.InventoryNumber;
            movement.InstalledOnAircraft = placeForDetail.Aircraft;
            movement.Mesto_ustanovki = placeForDetail.RealParent;
            movement.PlacementInStandardStructure = placeForDetail.StructurePlacement;
            movement.Peremeschenie_zaregistrirovanno = false;

            return movement;
        }


        /// <summary>
        /// Обновить свойства истории перемещения перед сохранением
        /// </summary>
        public void UpdatePropertiesBeforeSave()
        {
            // The flag is set before the switch, so it stays true even when an unknown Action
            // makes the method throw.
            Peremeschenie_zaregistrirovanno = true;

            switch (Action)
            {
                case ActionValue.INSTALL:
                    // The name joins the date text, the target and the destination; when
                    // InstalledOnAircraft is null, the parent object in Mesto_ustanovki is named
                    // instead.
                    Name = string.Format("{0}{1} установлен на {2}",
                        Data_peremescheniya, ActionTarget, InstalledOnAircraft ?? Mesto_ustanovki);
                    break;

                case ActionValue.UNINSTALL:
                    Name = string.Format("{0}{1} снят на склад {2}",
                        Data_peremescheniya, ActionTarget, StorageSite);
                    break;

                case ActionValue.RELOCATION:
                    // Relocation names StorageSite as its destination, just as removal does.
                    Name = string.Format("{0}{1} перемещён на склад {2}",
                        Data_peremescheniya, ActionTarget, StorageSite);
                    break;

                default:
                    // Any Action outside ActionValue, null included, ends the pre-save update here
                    // with an exception.
                    throw new InvalidEnumArgumentException(nameof(Action));
            }
        }

        #region OverBaseFunctional

        /// <summary>
        /// Действия перед удалением сущности
        /// </summary>
        public override void OnBeforeDelete()
        {

            // With no target there is no history to check, and the method returns without calling
            // base.OnBeforeDelete.
            if (ActionTarget == null)
            {
                return;
            }

            // Only the target's dated records count; they are sorted oldest first, so Last() is
            // the newest.
            var movementHistories = ActionTarget.GetMovementHistories()
                .Where(h => h.Data_peremescheniya.HasValue)
                .OrderBy(h => h.Data_peremescheniya).ToArray();

            // A target with no dated history blocks deletion; the message is wrapped twice, as an
            // AikiMovementException inside RestrictionDeletePolicyViolation.
            if (movementHistories.Length == 0)
            {
                string exceptionMessage = string.Format(
                    "Для \"{0}\" не найдено записей истории перемещения", this);

                throw new RestrictionDeletePolicyViolation(exceptionMessage,
                    new AikiMovementException(exceptionMessage));
            }
            // Exactly one dated record also blocks deletion, so every target keeps at least one
            // movement.
            if (movementHistories.Length == 1)
            {
                string exceptionMessage = string.Format(
                    "Нельзя удалить единственную историю перемещения \"{0}\"", this);

                throw new RestrictionDeletePolicyViolation(exceptionMessage,
                    new AikiMovementException(exceptionMessage));
            }
            // Example: with dated records d1 < d2 < d3, deleting d2 passes and deleting d3 throws
            // here. The stable sort means that among equal dates, the record listed later by
            // GetMovementHistories counts as newest. An undated record is never Last, so it passes
            // this check.
            if (Equals(movementHistories.Last(), this))
            {
                throw new RestrictionDeletePolicyViolation(
                    "Для удаления крайней истории перемещения, воспользуйтесь командой 'Отменить последнее перемещение'");
            }

            // The base deletion logic runs only after all three checks pass.
            base.OnBeforeDelete();
        }

        #endregion OverBaseFunctional

        #region ctor

        /// <summary>
        /// Passes the entity type and manager unchanged to BaseHistory.
        /// </summary>
        public MovementHistory(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }

        #endregion ctor
    }
}

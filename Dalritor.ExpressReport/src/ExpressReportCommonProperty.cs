/*
 * Describes a report property that is always active and whose display name, short name and type
 * name are worked out from entity metadata, not stored. Each getter builds a
 * CombinedEntityPropertyInfo from DataSourceEntityTypes.This and Key, so both must be set before
 * these getters are read. Values are read from an entity by the same Key. The Active, Name and
 * TypeName setters throw, so these values are read-only. HasChanges compares the base fields first
 * and then TypeData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using NLog;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Common.Attributes;
using System.Xml.Serialization;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// Описание общего свойства сущности
    /// </summary>
    [Serializable]
    [XmlType("ExpressReportCommonProperty")]
    public class ExpressReportCommonProperty : ExpressReportProperty, IReportRelation
    {
 
        /// <summary> Флаг активности УФО. Общее свойство не может быть неактивным</summary>
        [Browsable(false)]
        [XmlIgnore]
        public override bool Active
        {
            get { return true; }
            // Any assignment throws InvalidOperationException; XmlIgnore keeps XmlSerializer from
            // calling this setter during deserialization.
            set { throw new InvalidOperationException(); }
        }
        /// <summary> Наименование УФО</summary>
        [XmlIgnore]
        [LocalizedDisplayName("ExpressReport_Name")]
        public override string Name
        {
            get
            {
                CombinedEntityPropertyInfo propertyInfo;
                try
                {
                    // The caption is looked up again on every read. An ArgumentNullException from
                    // the lookup gives an empty name instead of an exception, and nothing is
                    // logged.
                    propertyInfo = new CombinedEntityPropertyInfo(this.DataSourceEntityTypes.This, this.Key);
                    return propertyInfo.Caption;
                }
                catch (ArgumentNullException) { return string.Empty; }
            }
            set { throw new InvalidOperationException(); }
        }

        /// <summary> Краткое наименование УФО</summary>
        [XmlIgnore]
        [Browsable(false)]
        public string ShortName
        {
            get
            {
                try
                {
                    // Unlike Name, this reads the caption from GetFinalPropertyInfo rather than
                    // the combined Caption, and it logs a failed lookup before returning an empty
                    // string.
                    return new CombinedEntityPropertyInfo(this.DataSourceEntityTypes.This, this.Key).GetFinalPropertyInfo().GetCaption();
                }
                catch (ArgumentNullException e)
                {
                    // The exception text is appended directly after the message, with no
                    // separator.
                    _logger.Error(string.Format("Свойство {0} не определено в типе {1}", this.Key, this.DataSourceEntityTypes.This) + e);
                    return string.Empty;
                }
            }
        }

        /// <summary> Тип данных (системный)</summary>
        [XmlIgnore]
        [Browsable(false)]
        public override string TypeName
        {
            get
            {
                try
                {
                    // Returns only the bare Name of the final property's type, with no namespace
                    // added.
                    EntityMemberInfo entityMemberInfo = new CombinedEntityPropertyInfo(this.DataSourceEntityTypes.This, this.Key).GetFinalPropertyInfo().PropertyType;
                    return entityMemberInfo.Name;
                }
                catch (ArgumentNullException e)
                {
                    _logger.Error(string.Format("Свойство {0} не определено в типе {1}", this.Key, this.DataSourceEntityTypes.This) + e);
                    return string.Empty;
                }
            }
            // The type always comes from metadata, so assignment is rejected.
            set { throw new InvalidOperationException(); }
        }

        /// <summary> Информация о типе</summary>
        [Browsable(false)]
        public ExpressReportTypeData TypeData { get; set; }

        /// <summary> Наименование связи </summary>
        [Browsable(false)]
        public string RelationName{ get; set; }

        #region Методы

        public override object GetValue(IEntity entity, Dictionary<string, object> additionalCalculatedValues)
        {
            // Only Key is used to read the value; additionalCalculatedValues is ignored here.
            return entity[Key];
        }

        public override string ToString()
        {
            return this.Key;
        }

        /// <summary> Возвращает true, если произошли изменения относительно оригинального объекта </summary>
        public override bool HasChanges(ExpressReportProperty originalProperty)
        {
            // A different property class, or base fields that differ, counts as changed. Otherwise
            // TypeData decides: both null gives false, only one null gives true, and both set
            // defers to TypeData.HasChanges.
            if (originalProperty is ExpressReportCommonProperty &&
                !base.HasChanges(originalProperty))
            {
                var original = originalProperty as ExpressReportCommonProperty;
                if ((this.TypeData == null && original.TypeData != null) || (this.TypeData != null && original.TypeData == null))
                    return true;
                if (this.TypeData != null && original.TypeData != null)
                    return this.TypeData.HasChanges(original.TypeData);
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// A single logger per class, shared by all instances.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
		private static readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();
    }
}

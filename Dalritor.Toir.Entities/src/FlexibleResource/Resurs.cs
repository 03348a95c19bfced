/*
 * Resurs stores one resource record for a real or standard object and maps its stored text fields
 * to the enums and interfaces the rest of the code uses. Raw data lives in runtime properties.
 * These are read and written through the base indexer and keyed by static IModelPropertyInfo
 * slots. The interface-facing members ResourceKind, Action, Value, DateFrom and DateTo work this
 * data out again on every read rather than caching it. Setting Dokument_Osnovanie copies that
 * document's Data_vidachi into Data_s, and GetPropertiesUpdatedWith then reports Data_s as changed
 * along with it, so dependent views can refresh both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Helpers;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Implements three resource contracts over one set of runtime properties; several members are
    /// explicit so the same stored field can be returned under different interface types.
    /// </summary>
    public class Resurs : BaseEntity, IResource, IUniqueIdentifiable, IResourceWithMethods
    {
        /// <summary>
        /// Entity type name for this class, the same text as the class name.
        /// </summary>
        public const string Type = "Resurs";

        /// <summary>
        /// Returns the base UID unchanged through the IUniqueIdentifiable contract.
        /// </summary>
        public IUniqueIdentifier Uid
        {
            get { return UID; }
        }

        /// <summary>
        /// The setter converts with as, so null or any ICounterClass that is not a
        /// SpravochnikVidovSchetchikov stores null in Spravochnik_schetchikov instead of throwing.
        /// </summary>
        public ICounterClass CounterClass
        {
            get { return Spravochnik_schetchikov; }
            set { Spravochnik_schetchikov = value as SpravochnikVidovSchetchikov; }
        }

        /// <summary>
        /// Explicit IResource view that forwards to the public StandardDetail, so both return the
        /// same Tipovoj_AiKI reference.
        /// </summary>
        IStandardDetail IResource.StandardDetail
        {
            get { return StandardDetail; }
        }

        public IStandardDetailWithMethods StandardDetail
        {
            get { return Tipovoj_AiKI; }
        }

        /// <summary>
        /// Both explicit Detail views and the public Detail below read the same Realjnij_AiKI
        /// field; only the public one can write it.
        /// </summary>
        IDetail IResource.Detail
        {
            get { return Realjnij_AiKI; }
        }

        IDetailWithMethods IResourceWithMethods.Detail
        {
            get { return Realjnij_AiKI; }
        }

        public BaseRealToirObject Detail
        {
            get { return this.Realjnij_AiKI; }
            set { Realjnij_AiKI = value; }
        }

        /// <summary>
        /// Reads convert the stored Vid text on each access. Writes store the matching
        /// ResourceKindValues text, and an enum value outside the four cases leaves Vid as it was.
        /// </summary>
        public ResourceKind ResourceKind
        {
            get { return ConvertStringToResourceKind(Vid); }
            set
            {
                switch (value)
                {
                    case ResourceKind.BeforeFirstRepair:
                        Vid = ResourceKindValues.BEFORE_FIRST_REPAIR;
                        break;
                    case ResourceKind.BetweenRepair:
                        Vid = ResourceKindValues.BETWEEN_REPAIR;
                        break;
                    case ResourceKind.Assigned:
                        Vid = ResourceKindValues.ASSIGNED;
                        break;
                    case ResourceKind.Guarantee:
                        Vid = ResourceKindValues.GUARANTEE;
                        break;
                }
            }
        }

        /// <summary>
        /// Only exact, case-sensitive matches of the four ResourceKindValues texts map to their
        /// kinds. Null or any other text reads as BetweenRepair, so a Vid that was never set
        /// reports BetweenRepair and raises no error.
        /// </summary>
        public static ResourceKind ConvertStringToResourceKind(string vid)
        {
            switch (vid)
            {
                case ResourceKindValues.BEFORE_FIRST_REPAIR:
                    return ResourceKind.BeforeFirstRepair;
                case ResourceKindValues.BETWEEN_REPAIR:
                    return ResourceKind.BetweenRepair;
                case ResourceKindValues.ASSIGNED:
                    return ResourceKind.Assigned;
                case ResourceKindValues.GUARANTEE:
                    return ResourceKind.Guarantee;
                default:
                    return ResourceKind.BetweenRepair;
            }
        }

        /// <summary>
        /// Built on every read from the raw Znachenie number together with Spravochnik_schetchikov,
        /// so a change to either field shows up on the next read.
        /// </summary>
        public IValue Value
        {
            get { return ValueHelper.GetValue(Znachenie, Spravochnik_schetchikov); }
        }

        /// <summary>
        /// An unset Data_s reads as DateTimeHelper.MinimumDateTimeInDalritor, so DateFrom is never
        /// null.
        /// </summary>
        public DateTime DateFrom
        {
            get { return Data_s ?? DateTimeHelper.MinimumDateTimeInDalritor; }
        }

        /// <summary>
        /// Same pattern as ResourceKind, over Otmena_Prodlenie_Process. Reads convert the text,
        /// writes store one of three texts, and an enum value outside the three cases leaves the
        /// field unchanged.
        /// </summary>
        public ResourceAction Action
        {
            get { return ConvertStringToResourceAction(Otmena_Prodlenie_Process); }
            set
            {
                switch (value)
                {
                    case ResourceAction.Apply:
                        Otmena_Prodlenie_Process = ResourceActionValues.RESOURCE;
                        break;
                    case ResourceAction.Cancel:
                        Otmena_Prodlenie_Process = ResourceActionValues.CANCEL;
                        break;
                    case ResourceAction.Prolongation:
                        Otmena_Prodlenie_Process = ResourceActionValues.PROLONGATION;
                        break;
                }
            }
        }

        /// <summary>
        /// RESOURCE, CANCEL and PROLONGATION map to their actions; any other text, null included,
        /// reads as Apply.
        /// </summary>
        public static ResourceAction ConvertStringToResourceAction(string otmenaProdlenieProcess)
        {
            switch (otmenaProdlenieProcess)
            {
                case ResourceActionValues.RESOURCE:
                    return ResourceAction.Apply;
                case ResourceActionValues.CANCEL:
                    return ResourceAction.Cancel;
                case ResourceActionValues.PROLONGATION:
                    return ResourceAction.Prolongation;
                default:
                    return ResourceAction.Apply;
            }
        }

        /// <summary>
        /// Reverses ConvertStringToResourceAction for the three defined actions. An undefined enum
        /// value falls back to the RESOURCE text, so if it is written and read back it becomes
        /// Apply.
        /// </summary>
        public static string ConvertResourceActionToString(ResourceAction resourceAction)
        {
            switch (resourceAction)
            {
                case ResourceAction.Apply:
                    return ResourceActionValues.RESOURCE;
                case ResourceAction.Cancel:
                    return ResourceActionValues.CANCEL;
                case ResourceAction.Prolongation:
                    return ResourceActionValues.PROLONGATION;
                default:
                    return ResourceActionValues.RESOURCE;
            }
        }

        /// <summary>
        /// Null when no Dokument_Osnovanie is set, because of the null-conditional read.
        /// </summary>
        public IUniqueIdentifier DocumentId
        {
            get { return Dokument_Osnovanie?.UID; }
        }

        /// <summary>
        /// Returned as stored; unlike DateFrom, an unset end stays null.
        /// </summary>
        public DateTime? DateTo
        {
            get { return Data_po; }
        }

        /// <summary>
        /// Runs after a runtime property is assigned. If the assignment was to Dokument_Osnovanie
        /// and the new document is not null, the document's Data_vidachi becomes Data_s. A null
        /// document, or one without that date, leaves Data_s as it was. The base hook is called
        /// last, after Data_s has already been updated.
        /// </summary>
        protected override void AfterSetPropertValue(IRuntimePropertyInfo propInfo, object value)
        {
            //update start of resource value when document is changed
            if (propInfo.Name == PropertyName.Dokument_Osnovanie && Dokument_Osnovanie != null)
            {
                // Data_vidachi is nullable, so only a date that is present is copied; for example,
                // a document with no date leaves an earlier Data_s in place.
                DateTime? date = Dokument_Osnovanie.Data_vidachi;
                if (date.HasValue)
                    Data_s = date.Value;
            }

            base.AfterSetPropertValue(propInfo, value);
        }

        /// <summary>
        /// Extends the base list of dependent properties so that a change of Dokument_Osnovanie is
        /// also reported as a change of Data_s, matching the copy made in AfterSetPropertValue.
        /// Data_s is listed even when the document had no date and Data_s kept its old value.
        /// </summary>
        public override IEnumerable<string> GetPropertiesUpdatedWith(string propInfoName)
        {
            // ToList builds a new list, so Data_s can be appended without touching the sequence
            // the base returned.
            List<string> propertyNames = base.GetPropertiesUpdatedWith(propInfoName).ToList();

            if (propInfoName == PropertyName.Dokument_Osnovanie)
                propertyNames.Add(PropertyName.Data_s);

            return propertyNames;
        }

        #region Runtime properties and PropertyNames class

        /// <summary>
        /// Constant names of the runtime properties; the two hooks above compare propInfo.Name and
        /// propInfoName against Dokument_Osnovanie and add Data_s from here.
        /// </summary>
        public class PropertyName
        {
            public const string Data_s = "Data_s";
            public const string Vid = "Vid";
            public const string Znachenie = "Znachenie";
            public const string Otmena_Prodlenie_Process = "Otmena_Prodlenie_Process";
            public const string Spravochnik_schetchikov = "Spravochnik_schetchikov";
            public const string Tipovoj_AiKI = "Tipovoj_AiKI";
            public const string Realjnij_AiKI = "Realjnij_AiKI";
            public const string Dokument_Osnovanie = "Dokument_Osnovanie";
            public const string Data_po = "Data_po";
        }

        /// <summary>
        /// Static descriptors shared by all Resurs instances. The typed accessors below index the
        /// entity with them, and each stays null until code with internal access assigns it.
        /// </summary>
        [RuntimeProperty]
        public static IModelPropertyInfo Data_sPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo VidPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo ZnacheniePropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Otmena_Prodlenie_ProcessPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Spravochnik_schetchikovPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Tipovoj_AiKIPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Realjnij_AiKIPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Dokument_OsnovaniePropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Data_poPropertyInfo { get; internal set; }

        /// <summary>
        /// Each typed accessor casts the indexer's object to its declared type, so a stored value
        /// of another type throws InvalidCastException on read. A stored null reads back as null.
        /// </summary>
        public DateTime? Data_s
        {
            get { return (DateTime?) this[Data_sPropertyInfo]; }
            set { this[Data_sPropertyInfo] = value; }
        }

        public DateTime? Data_po
        {
            get { return (DateTime?) this[Data_poPropertyInfo]; }
            set { this[Data_poPropertyInfo] = value; }
        }

        /// <summary>
        /// Raw text behind ResourceKind; writing it directly skips the enum mapping, and text
        /// outside ResourceKindValues reads back as BetweenRepair.
        /// </summary>
        public string Vid
        {
            get { return (string) this[VidPropertyInfo]; }
            set { this[VidPropertyInfo] = value; }
        }

        public Decimal? Znachenie
        {
            get { return (Decimal?) this[ZnacheniePropertyInfo]; }
            set { this[ZnacheniePropertyInfo] = value; }
        }

        /// <summary>
        /// Raw text behind Action; text outside the three mapped values reads back as Apply.
        /// </summary>
        public string Otmena_Prodlenie_Process
        {
            get { return (string) this[Otmena_Prodlenie_ProcessPropertyInfo]; }
            set { this[Otmena_Prodlenie_ProcessPropertyInfo] = value; }
        }

        public SpravochnikVidovSchetchikov Spravochnik_schetchikov
        {
            get { return (SpravochnikVidovSchetchikov) this[Spravochnik_schetchikovPropertyInfo]; }
            set { this[Spravochnik_schetchikovPropertyInfo] = value; }
        }

        public BaseStandardToirObject Tipovoj_AiKI
        {
            get { return (BaseStandardToirObject) this[Tipovoj_AiKIPropertyInfo]; }
            set { this[Tipovoj_AiKIPropertyInfo] = value; }
        }

        public BaseRealToirObject Realjnij_AiKI
        {
            get { return (BaseRealToirObject) this[Realjnij_AiKIPropertyInfo]; }
            set { this[Realjnij_AiKIPropertyInfo] = value; }
        }

        public BaseDocument Dokument_Osnovanie
        {
            get { return (BaseDocument) this[Dokument_OsnovaniePropertyInfo]; }
            set { this[Dokument_OsnovaniePropertyInfo] = value; }
        }

        #endregion

        #region Contant Values Classes

        /// <summary>
        /// Texts that the ResourceKind getter compares against and its setter writes; each must
        /// match exactly for its kind to round-trip.
        /// </summary>
        public static class ResourceKindValues
        {
            public const string BEFORE_FIRST_REPAIR = "До 1го ремонта";
            public const string BETWEEN_REPAIR = "Межремонтный";
            public const string ASSIGNED = "Назначенный";
            public const string GUARANTEE = "Гарантийный";
        }

        /// <summary>
        /// Texts written to and read from Otmena_Prodlenie_Process by the Action converters.
        /// </summary>
        public static class ResourceActionValues
        {
            public const string RESOURCE = "Ресурс";
            public const string CANCEL = "Отмена";
            public const string PROLONGATION = "Продление";
            public const string PROCESS = "Процесс";
        }

        #endregion

        /// <summary>
        /// Passes the entity type and manager straight to BaseEntity; no runtime property gets a
        /// value here.
        /// </summary>
        public Resurs(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }
    }
}

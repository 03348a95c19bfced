/*
 * Models one link in a standard structure: a "Mesto_v_tipovom_sostave" record that joins a parent
 * object to a child object and carries quantity, unit, mandatory flag and placement text. Every
 * property reads and writes through the base indexer, keyed by a static IModelPropertyInfo
 * descriptor, so those descriptors must be assigned before any accessor is used. Before the link
 * is saved, it refreshes the child's parent list, adds the parent if it is missing, and saves the
 * child too. Equality with other placements is decided by unique identifier alone.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Interfaces.Entity;
using System;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class IncludedInToirObjectStructure : BaseEntity, IStandardPlacement, IEquatable<IStandardPlacement>, IUniqueIdentifiable
    {
        public static IEnumerable<IncludedInToirObjectStructure> GetAllStructureLinks(IEntityManager entityManager, IModel model)
        {
            // Loads every link of this type from the model in one request, with all properties and
            // with the display names and entity types of referenced entities, so Parent and Child
            // come back already described.
            var retrieveOptions = new RetrieveOptions<IncludedInToirObjectStructure>(model)
            {
                LoadAllProperties = true,
                LoadReferencePropertyDisplayNames = true,
                LoadReferencePropertyEntityTypes = true
            };
            return entityManager.GetEntities(retrieveOptions);
        }

        public const string Type = "Mesto_v_tipovom_sostave";

        public IncludedInToirObjectStructure(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        /// <summary>
        /// Runs before the link itself is persisted; a link with no child returns at once and
        /// touches nothing else.
        /// </summary>
        protected override void InternalOnBeforeSave()
        {
            if (Child == null)
            {
                return;
            }

            // UpdateParents must run before the membership check, so that Contains tests against
            // the child's refreshed parent list.
            Child.UpdateParents();

            // Adding only when absent keeps repeated saves of the same link from duplicating the
            // parent in virt_V_sostave; a null parent leaves the list unchanged.
            if (Parent != null && !Child.virt_V_sostave.Contains(Parent))
            {
                Child.virt_V_sostave.Add(Parent);
            }

            // The child is saved here as well, so its changed parent list is stored together with
            // this link.
            EntityHelper.Save(Child, true);
        }

        public bool Equals(IStandardPlacement other)
        {
            // Uses static object.Equals on the two Uid values, so a null other is never equal, but
            // two placements that both have a null Uid compare equal.
            return other != null && Equals(Uid, other.Uid);
        }

        /// <summary>
        /// Exposes the base UID under the name the placement interfaces expect; Equals compares
        /// this value.
        /// </summary>
        public IUniqueIdentifier Uid => UID;

        #region Properties

        /// <summary>
        /// Setters are internal, so these descriptors are assigned inside this assembly; an
        /// accessor used before its descriptor is set passes null to the indexer.
        /// </summary>
        public static IModelPropertyInfo VolumePropertyInfo { get; internal set; }

        public static IModelPropertyInfo PlacementPropertyInfo { get; internal set; }

        public static IModelPropertyInfo ParentPropertyInfo { get; internal set; }

        public static IModelPropertyInfo ChildPropertyInfo { get; internal set; }

        public static IModelPropertyInfo IsMandatoryPropertyInfo { get; internal set; }

        public static IModelPropertyInfo Edinitsa_izmereniyaPropertyInfo { get; internal set; }

        public static IModelPropertyInfo NumberPropertyInfo { get; internal set; }

        /// <summary>
        /// Model field names; these strings, not the C# property names, identify the fields in the
        /// model. For example, Number maps to "Novoe_kolichestvo" and Child maps to "Izdelie".
        /// </summary>
        public class PropertyName
        {
            public const string Volume = "Objem";

            public const string Placement = "Osobennostj_ustanovki";

            public const string Parent = "Izdelie_roditelj";

            public const string Child = "Izdelie";

            public const string IsMandatory = "Obyazateljnoe";

            public const string Edinitsa_izmereniya = "Edinica_izmereniya";

            public const string Number = "Novoe_kolichestvo";
        }

        /// <summary> Колличество вхождений изделия в состав(расходный материал) </summary>
        public decimal? Volume
        {
            get { return (decimal?)this[VolumePropertyInfo]; }
            set { this[VolumePropertyInfo] = value; }
        }

        /// <summary> Особенности установки(найменование) </summary>
        public string Placement
        {
            get { return (string)this[PlacementPropertyInfo]; }
            set { this[PlacementPropertyInfo] = value; }
        }

        /// <summary> Родительское изделие </summary>
        public BaseStandardToirObject Parent
        {
            get { return (BaseStandardToirObject)this[ParentPropertyInfo]; }
            set { this[ParentPropertyInfo] = value; }
        }

        /// <summary> Дочернее изделие </summary>
        public BaseStandardToirObject Child
        {
            get { return (BaseStandardToirObject)this[ChildPropertyInfo]; }
            set { this[ChildPropertyInfo] = value; }
        }

        /// <summary> Обязательное присоединение или нет </summary>
        public bool? IsMandatory
        {
            get { return (bool?)this[IsMandatoryPropertyInfo]; }
            set { this[IsMandatoryPropertyInfo] = value; }
        }

        /// <summary> Единица измерения </summary>
        public IEntity Edinitsa_izmereniya
        {
            get { return (IEntity)this[Edinitsa_izmereniyaPropertyInfo]; }
            set { this[Edinitsa_izmereniyaPropertyInfo] = value; }
        }

        /// <summary> Количество (расходного материала, необходимого для проведения работы/операции) </summary>
        public int? Number
        {
            get { return (int?)this[NumberPropertyInfo]; }
            set { this[NumberPropertyInfo] = value; }
        }

        #endregion Properties
    }
}

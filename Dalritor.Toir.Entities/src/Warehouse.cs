/*
 * Warehouse entity in the org structure, with a code, warehouse number, purpose and responsible
 * staff element; it is also exposed through IWarehouse and IUniqueIdentifiable. Static helpers
 * fetch all warehouses or the one whose Kod is "-1". Station returns the parent element, so a
 * warehouse's station is wherever it sits in the org tree.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Planning;
using System;
using System.Linq;
using System.Collections.Generic;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Entities.OrgStructure;

namespace Dalritor.Toir.Entities
{
    /// <summary>
    /// Склад
    /// </summary>
    public class Warehouse : BaseOrgStructureElement, IUniqueIdentifiable, IWarehouse
    {
        #region Constants

        /// <summary>
        /// Тип сущности
        /// </summary>
        public new const string Type = "Sklad";

        /// <summary>
        /// Класс названий свойств объекта
        /// </summary>
        public new class PropertyName : BaseOrgStructureElement.PropertyName
        {
            public const string Kod = "Kod";
            public const string Nomer_sklada = "Nomer_sklada";
            public const string Naznachenie = "Naznachenie";
            public const string Otvetstvennij_sotrudnik = "Otvetstvennij_sotrudnik";
        }

        #endregion

        #region PropertyInfo

        /// <summary>
        /// Key for Kod. GetVirtualTransitWarehouse filters on the field name rather than through
        /// this key.
        /// </summary>
        public static IModelPropertyInfo KodPropertyInfo { get; internal set; }

        public static IModelPropertyInfo Nomer_skladaPropertyInfo { get; internal set; }

        public static IModelPropertyInfo NaznacheniePropertyInfo { get; internal set; }

        public static IModelPropertyInfo Otvetstvennij_sotrudnikPropertyInfo { get; internal set; }
        #endregion

        #region Properties

        /// <summary>Код объекта</summary>
        public string Kod
        {
            get { return (string)this[KodPropertyInfo]; }

            set { this[KodPropertyInfo] = value; }
        }



        /// <summary>Номер склада</summary>
        public string Nomer_sklada
        {
            get { return (string)this[Nomer_skladaPropertyInfo]; }

            set { this[Nomer_skladaPropertyInfo] = value; }
        }



        /// <summary>Назначение</summary>
        public string Naznachenie
        {
            get { return (string)this[NaznacheniePropertyInfo]; }

            set { this[NaznacheniePropertyInfo] = value; }
        }



        /// <summary>Sotrudniki</summary>
        public BaseOrgStructureElement Otvetstvennij_sotrudnik
        {
            // Typed as BaseOrgStructureElement, so any org-structure element can be stored, not
            // only an employee.
            get { return (BaseOrgStructureElement)this[Otvetstvennij_sotrudnikPropertyInfo]; }

            set { this[Otvetstvennij_sotrudnikPropertyInfo] = value; }
        }

        #endregion Properties

        #region Constructor

        public Warehouse(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        #endregion Constructor

        #region Methods

        #region Get Entities with Conditions
        
        /// <summary>
        /// Asks the entity manager for every Warehouse with no filter. The result is whatever
        /// enumerable the manager returns.
        /// </summary>
        public static IEnumerable<Warehouse> GetAll(IEntityManager entityManager)
        {
            return entityManager.GetEntities<Warehouse>();
        }

        public static Warehouse GetVirtualTransitWarehouse(IEntityManager entityManager, IModel model)
        {
            // Resolves the entity type from the model by the Sklad type name, then filters on Kod
            // equal to the string -1.
            var wType = model.GetEntityType(Type);
            var filter = Expression.Equal(Expression.EntityProperty(PropertyName.Kod), "-1");
            
            // FirstOrDefault returns null when no warehouse has that code, and the first one when
            // several do. Cast throws if a returned entity is not a Warehouse.
            return Enumerable.FirstOrDefault(Enumerable.Cast<Warehouse>(entityManager.GetEntities(wType, filter)));
        }

        #endregion Get Entities with Conditions

        /// <summary>
        /// Computed on each call from Parent. The parent's type decides what station is returned,
        /// and the expression-bodied getter stores nothing.
        /// </summary>
        public IStation Station => Parent;

        #endregion Methods
    }
}

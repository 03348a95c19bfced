/*
 * Models one element of a tree of elements: each can point to a Parent of the same type, and it
 * also holds a classifier reference, three nullable flags and a nullable sort order. Every
 * property keeps its value in the inherited indexer, keyed by a static IModelPropertyInfo that
 * only code in this assembly can assign. The ModelProperty attributes tag each accessor with a
 * name from the nested PropertyName class.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Interfaces.Planning;

namespace Dalritor.Toir.Entities.OrgStructure
{
	// ReSharper disable InconsistentNaming
	public class BaseOrgStructureElement : BaseEntity, IStation
	{
		#region Type Registration

		/// <summary>
		/// Hides the inherited Type constant, so BaseOrgStructureElement.Type yields this value and
		/// not the base class's.
		/// </summary>
		public new const string Type = "Bazovij_element_orgstrukturi";

		#endregion

		#region Properties

		public static IModelPropertyInfo Klass_elementa_orgstrukturiPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Klass_elementa_orgstrukturi)]
		public KlassifikatorOrgstrukturi Klass_elementa_orgstrukturi
		{
			// The cast throws InvalidCastException if the stored object is of another class; a
			// stored null comes back as null.
			get { return (KlassifikatorOrgstrukturi)this[Klass_elementa_orgstrukturiPropertyInfo]; }
			set { this[Klass_elementa_orgstrukturiPropertyInfo] = value; }
		}

		public static IModelPropertyInfo ParentPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Parent)]
		public BaseOrgStructureElement Parent
		{
			// Stored under Vishestoyaschij_element_orgstrukturi (see PropertyName), not under the
			// word Parent.
			get { return (BaseOrgStructureElement)this[ParentPropertyInfo]; }
			set { this[ParentPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Eto_gruppPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Eto_grupp)]
		public bool? Eto_grupp
		{
			// Unboxing gives null when nothing is stored, so callers must handle null apart from
			// false; the other bool? and int? properties behave the same way.
			get { return (bool?)this[Eto_gruppPropertyInfo]; }
			set { this[Eto_gruppPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Vhodit_v_gruppu_kompanijPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Vhodit_v_gruppu_kompanij)]
		public bool? Vhodit_v_gruppu_kompanij
		{
			get { return (bool?)this[Vhodit_v_gruppu_kompanijPropertyInfo]; }
			set { this[Vhodit_v_gruppu_kompanijPropertyInfo] = value; }
		}

		public static IModelPropertyInfo ArhivnijPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Arhivnij)]
		public bool? Arhivnij
		{
			get { return (bool?)this[ArhivnijPropertyInfo]; }
			set { this[ArhivnijPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Poryadok_dlya_sortirovkiPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Poryadok_dlya_sortirovki)]
		public int? Poryadok_dlya_sortirovki
		{
			get { return (int?)this[Poryadok_dlya_sortirovkiPropertyInfo]; }
			set { this[Poryadok_dlya_sortirovkiPropertyInfo] = value; }
		}

		#endregion

		/// <summary>
		/// Read-only passthrough of the inherited UID, typed as IUniqueIdentifier; it has no
		/// setter.
		/// </summary>
		public IUniqueIdentifier Uid
		{
			get { return UID; }
		}
		public BaseOrgStructureElement(EntityType entityType, IEntityManager entityManager)
			: base(entityType, entityManager)
		{
		}

		/// <summary>
		/// Derives from nothing, so only these six names are reachable through
		/// BaseOrgStructureElement.PropertyName.
		/// </summary>
		public new class PropertyName
		{
			public const string Klass_elementa_orgstrukturi = "Klass_elementa_orgstrukturi";
			public const string Parent = "Vishestoyaschij_element_orgstrukturi";
			public const string Eto_grupp = "Eto_grupp";
			public const string Vhodit_v_gruppu_kompanij = "Vhodit_v_gruppu_kompanij";
			public const string Arhivnij = "Arhivnij";
			public const string Poryadok_dlya_sortirovki = "Poryadok_dlya_sortirovki";
		}
	}
}

/*
 * Typed wrapper for the stored type "Stoimostj_izdeliya", with five fields: Stoimostj,
 * Tip_operacii, Na_datu, Kontragent and Kommentarii. OperationType maps the Tip_operacii
 * classifier to a FinanceOperationEnum by matching its UID text against
 * FinanceOperationTypes.Items. InitialCost exposes Stoimostj as a non-nullable decimal.
 */
using System;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.OrgStructure;

namespace Dalritor.Toir.Entities.Financials
{
    /// <summary>
    /// Стоймость изделия
    /// </summary>
    public class StoimostjIzdeliya : BaseEntity
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Stoimostj_izdeliya";

        /// <summary>
        /// Тип финансовой операции
        /// </summary>
        public FinanceOperationEnum? OperationType
        {
            // Returns null in two cases: Tip_operacii is unset, or no FinanceOperationTypes item
            // has a Name equal to the classifier's UID.ToString(). SingleOrDefault throws
            // InvalidOperationException if two items share that name.
            get
            {
                var klassifikator = Tip_operacii;
                if (klassifikator == null)
                    return default(FinanceOperationEnum?);

                // The == comparison on strings is ordinal, so an item's Name must match the exact
                // text UID.ToString() produces, including case.
                return FinanceOperationTypes.Items.SingleOrDefault(oper => oper.Name == klassifikator.UID.ToString())?.Type;
            }
        }

        /// <summary>
        /// Reading maps a null Stoimostj to 0, so a stored zero and an unset cost read the same.
        /// Writing always stores a non-null value, so setting InitialCost = 0 turns an unset cost
        /// into a stored 0.
        /// </summary>
        public decimal InitialCost
        {
            get => Stoimostj ?? decimal.Zero;
            set => Stoimostj = value;
        }

        public StoimostjIzdeliya(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part
        #region EntityPropertyInfo objects

        public static IModelPropertyInfo StoimostjPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Tip_operaciiPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Na_datuPropertyInfo { get; internal set; }

		public static IModelPropertyInfo KontragentPropertyInfo { get; internal set; }

		public static IModelPropertyInfo KommentariiPropertyInfo { get; internal set; }
		#endregion

		#region Generated Properties

		public class PropertyName
		{
		    public const string Stoimostj = "Stoimostj";
		    public const string Tip_operacii = "Tip_operacii";
		    public const string Na_datu = "Na_datu";
		    public const string Kontragent = "Kontragent";
		    public const string Kommentarii = "Kommentarii";
		}
        public decimal? Stoimostj
		{
			get { return (decimal?)this[StoimostjPropertyInfo]; }
			set { this[StoimostjPropertyInfo] = value; }
		}

		public KlassifikatorFinansovihOperacij Tip_operacii
		{
			get { return (KlassifikatorFinansovihOperacij)this[Tip_operaciiPropertyInfo]; }
			set { this[Tip_operaciiPropertyInfo] = value; }
		}

		public DateTime? Na_datu
		{
			get { return (DateTime?)this[Na_datuPropertyInfo]; }
			set { this[Na_datuPropertyInfo] = value; }
		}

		public Kontragent Kontragent
		{
			get { return (Kontragent)this[KontragentPropertyInfo]; }
			set { this[KontragentPropertyInfo] = value; }
		}

		public string Kommentarii
		{
			get { return (string)this[KommentariiPropertyInfo]; }
			set { this[KommentariiPropertyInfo] = value; }
		}
		#endregion
		#endregion
	}
}

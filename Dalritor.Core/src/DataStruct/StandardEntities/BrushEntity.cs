/*
 * Exposes a brush's border and fill settings as typed, nullable properties over the entity's
 * property storage. Each accessor reads or writes through a static model property descriptor,
 * which must be assigned before use.
 */
using System;
using Dalritor.Common;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.StandardEntities
{
	public class BrushEntity : RootAdditional
	{
		#region Type

		public const string Type = "Brush";

		#endregion

		public BrushEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
		{
		}

		/// <summary>
		/// Descriptors set from within the assembly. Until they are assigned, the accessors below
		/// have nothing to index by.
		/// </summary>
		public static IModelPropertyInfo BorderTypePropertyInfo { get; internal set; }

		public static IModelPropertyInfo BorderColorPropertyInfo { get; internal set; }

		public static IModelPropertyInfo BorderWidthPropertyInfo { get; internal set; }

		public static IModelPropertyInfo FillColorPropertyInfo { get; internal set; }

		public static IModelPropertyInfo FillTypePropertyInfo { get; internal set; }

		public BorderStyle? BorderType
		{
			get
			{
				return (BorderStyle?) this[BorderTypePropertyInfo];
			}
			set
			{
				this[BorderTypePropertyInfo] = value;
			}
		}

		/// <summary>
		/// Colors and width are stored as plain nullable integers. No conversion or range check
		/// happens here.
		/// </summary>
		public int? BorderColor
		{
			get
			{
				return (int?) this[BorderColorPropertyInfo];
			}
			set
			{
				this[BorderColorPropertyInfo] = value;
			}
		}

		public int? BorderWidth
		{
			get
			{
				return (int?) this[BorderWidthPropertyInfo];
			}
			set
			{
				this[BorderWidthPropertyInfo] = value;
			}
		}

		public int? FillColor
		{
			get
			{
				return (int?) this[FillColorPropertyInfo];
			}
			set
			{
				this[FillColorPropertyInfo] = value;
			}
		}

		public FillStyle? FillType
		{
			get
			{
				return (FillStyle?) this[FillTypePropertyInfo];
			}
			set
			{
				this[FillTypePropertyInfo] = value;
			}
		}

		#region PropertyName class

		/// <summary>
		/// Derives from the base names class, so base property names are reachable through
		/// BrushEntity.PropertyName as well.
		/// </summary>
		public class PropertyName : RootAdditional.PropertyName
		{
			public const string BorderType = "BorderType";

			public const string BorderColor = "BorderColor";

			public const string BorderWidth = "BorderWidth";

			public const string FillColor = "FillColor";

			public const string FillType = "FillType";
		}

		#endregion
	}
}

/*
 * Describes a line dash as a style, a name and a pattern array. DashPattern converts the pattern
 * array into the float segment lengths.
 */
using System;
using System.Linq;
using Dalritor.Common;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.StandardEntities
{
	public class DashEntity : RootAdditional
	{
		#region Type

		public const string Type = "Dash";

		#endregion

		public float[] DashPattern
		{
			get
			{
				// Reads each pattern element's "Value" field through Convert.ToSingle. It returns
				// null when no pattern array is set, and an empty array when the array has no
				// elements.
				var pattern = Pattern;
				return pattern?.Select(i => Convert.ToSingle(i["Value"])).ToArray();
			}
		}

		public DashEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
		{
		}

		public static IModelPropertyInfo DashStylePropertyInfo { get; internal set; }

		public static IModelPropertyInfo PatternPropertyInfo { get; internal set; }

		public static IModelPropertyInfo NamePropertyInfo { get; internal set; }

		public DashStyle? DashStyle
		{
			get
			{
				return (DashStyle?) this[DashStylePropertyInfo];
			}
			set
			{
				this[DashStylePropertyInfo] = value;
			}
		}

		/// <summary>
		/// Read-only: elements are changed through the returned array, not by replacing it.
		/// </summary>
		public IArrayType<RootAdditional> Pattern
		{
			get
			{
				return (IArrayType<RootAdditional>) this[PatternPropertyInfo];
			}
		}

		public string Name
		{
			get
			{
				return (string) this[NamePropertyInfo];
			}
			set
			{
				this[NamePropertyInfo] = value;
			}
		}

		#region PropertyName class

		public class PropertyName : RootAdditional.PropertyName
		{
			/// <summary>
			/// The model name is "Style", not "DashStyle", so look the property up by this constant
			/// rather than by the C# property name.
			/// </summary>
			public const string DashStyle = "Style";

			public const string Pattern = "Pattern";

			public const string Name = "Name";
		}

		#endregion
	}
}

/*
 * A DataSet that also answers DevExpress requests for display names of tables, columns and
 * relations. Retrieval options queue in Data and are filled into the set only when LoadData runs,
 * once. Name lookups use TableNameData and RelationNameData, which callers fill; names with the
 * catalog, array and relation prefixes mark generated tables and relations.
 */
using DevExpress.Data;
using Dalritor.Core.DataStruct;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dalritor.ExpressReport
{
    public class ExtendedDataSet : DataSet, IDisplayNameProvider
	{
		private readonly IEntityManager _entityManager;
		public  List<RetrieveOptions> Data { get; private set; } = new List<RetrieveOptions>();

		public const string PROPERTY_THIS_UID = "UID";
		public const string PROPERTY_THIS_NUM = "_RowNum";
		public const string PROPERTY_REF_NUM = "__ref_UID_";

		public const string CATALOG_TABLE_PREFIX = "__catalog_";
		public const string ARRAY_TABLE_PREFIX = "__array_";
		public const string RELATION_PREFIX = "__relation_";

		public ExtendedDataSet(IEntityManager entityManager)
		{
			_entityManager = entityManager;
			TableNameData = new Dictionary<string, TableNameDataClass>();
			RelationNameData = new Dictionary<string, KeyValuePair<string, string>>();
		}

		public string GetDataSourceDisplayName()
		{
			return Properties.Resources.DataSetName;
		}

		public Dictionary<string, TableNameDataClass> TableNameData { get; private set; }

		public Dictionary<string, KeyValuePair<string, string>> RelationNameData { get; private set; }

		/// <summary>
		/// Walks the accessor path: element 0 is a table, and each later element is a column or a
		/// relation that moves currentTable to its target. For "Orders", "__relation_x", "Amount",
		/// step 1 switches to the relation's target table and step 2 returns that table's caption
		/// for Amount. Catalog and array tables and helper columns give null. An unknown path ends
		/// with its last raw name, but an unknown relation name throws KeyNotFoundException from
		/// the dictionary.
		/// </summary>
		public string GetFieldDisplayName(string[] fieldAccessors)
		{
			var currentTable = fieldAccessors[0];

			if (currentTable.StartsWith(CATALOG_TABLE_PREFIX) || currentTable.StartsWith(ARRAY_TABLE_PREFIX))
				return null;

			if (fieldAccessors.Length == 1)
			{
				if (TableNameData.ContainsKey(currentTable))
					return TableNameData[currentTable].DisplayName;

				return fieldAccessors[0];
			}

			for (var i = 1; i < fieldAccessors.Length; i++)
			{
				var fieldAccessor = fieldAccessors[i];

				if (fieldAccessor == PROPERTY_THIS_NUM || fieldAccessor == PROPERTY_REF_NUM || fieldAccessor.EndsWith(PROPERTY_THIS_NUM) || fieldAccessor == "EntityTypeName")
					return null;

				if (fieldAccessor.StartsWith(RELATION_PREFIX))
				{
					if (i == fieldAccessors.Length - 1)
						return RelationNameData[fieldAccessor].Key;

					currentTable = RelationNameData[fieldAccessor].Value;
				}

				if (currentTable.StartsWith(RELATION_PREFIX))
				{
					if (i == fieldAccessors.Length - 1)
						return RelationNameData[currentTable].Key;

					currentTable = RelationNameData[currentTable].Value;
				}

				if (TableNameData.ContainsKey(currentTable) && TableNameData[currentTable].ColumnsData.ContainsKey(fieldAccessor))
					return TableNameData[currentTable].ColumnsData[fieldAccessor];
			}

			return fieldAccessors.LastOrDefault();
		}

		/// <summary>
		/// Data is set to null after filling, so later calls do nothing and nothing more can be
		/// queued through Data.
		/// </summary>
		public void LoadData()
		{
			if (Data == null)
				return;

			foreach (var options in Data)
				_entityManager.FillEntitiesDataSet(this, options);

			Data = null;
		}

		public class TableNameDataClass
		{
			public TableNameDataClass()
			{
				ColumnsData = new Dictionary<string, string>();
			}

			public string DisplayName { get; set; }

			public Dictionary<string, string> ColumnsData { get; private set; }
		}
	}
}

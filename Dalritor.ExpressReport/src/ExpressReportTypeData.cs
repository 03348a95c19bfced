/*
 * Holds the data settings of one report type: filter, count, property, child type, sort and
 * catalog lists, and recursion settings. Report is a back link that is not serialized and is used
 * by items to reach the model. HasChanges first compares scalars and list lengths, then pairs list
 * items and asks each item's own HasChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Dalritor.ExpressReport
{
	[Serializable]
	[XmlType("ExpressReportTypeData")]
	public class ExpressReportTypeData
	{
		public enum Category
		{
			Type,
			RefProperty,
			ArrayProperty,
			Catalog,
			CommonParameter,
			VirtualParameter
		}

		/// <summary>
		/// Every list starts empty rather than null, so HasChanges can read Count on a freshly
		/// built instance.
		/// </summary>
		public ExpressReportTypeData()
		{
			Filter = string.Empty;
			Count = 0;
			Properties = new List<ExpressReportProperty>();
			ChildTypes = new List<ExpressReportChildType>();
			Sort = new List<ExpressReportSortProperty>();
			Catalogs = new List<ExpressReportCatalog>();
			Recursion = false;
			RecursionCondition = string.Empty;
			RecursionPaths = new List<ExpressReportRecursionPath>();
		}

		[Browsable(false)]
		public string Filter { get; set; }

		[Browsable(false)]
		public int Count { get; set; }

		[Browsable(false)]
		public List<ExpressReportProperty> Properties { get; set; }

		[Browsable(false)]
		public List<ExpressReportChildType> ChildTypes { get; set; }

		[Browsable(false)]
		public List<ExpressReportSortProperty> Sort { get; set; }

		public List<ExpressReportCatalog> Catalogs { get; set; }

		[Browsable(false)]
		public bool Recursion { get; set; }

		[Browsable(false)]
		public string RecursionCondition { get; set; }

		[Browsable(false)]
		public List<ExpressReportRecursionPath> RecursionPaths { get; set; }

		[XmlIgnore]
		[Browsable(false)]
		public ExpressReport Report { get; set; }

		/// <summary>
		/// The count checks must come first: they guarantee equal lengths, so the indexed lookups
		/// into the original arrays below stay in range.
		/// </summary>
		public bool HasChanges(ExpressReportTypeData originaTypeData)
		{
			if (Filter != originaTypeData.Filter)
				return true;

			if (Count != originaTypeData.Count)
				return true;

			if (Properties.Count != originaTypeData.Properties.Count)
				return true;

			if (ChildTypes.Count != originaTypeData.ChildTypes.Count)
				return true;

			if (Sort.Count != originaTypeData.Sort.Count)
				return true;

			if (Catalogs.Count != originaTypeData.Catalogs.Count)
				return true;
			
			if (Recursion != originaTypeData.Recursion)
				return true;
			
			if (RecursionCondition != originaTypeData.RecursionCondition)
				return true;
			
			if (RecursionPaths.Count != originaTypeData.RecursionPaths.Count)
				return true;

			// Except for Sort, whose list order is its priority, both sides are sorted by the same
			// key so that list order alone is not seen as a change. If two items share a key, their pairing may follow list order, so a pure
			// reorder can still count as a change.
			var properties = Properties.OrderBy(p => p.Key).ToArray();
			var originalProperties = originaTypeData.Properties.OrderBy(p => p.Key).ToArray();
			// Where with an index stops at the first changed pair because Any is lazy.
			if (properties.Where((t, i) => t.HasChanges(originalProperties[i])).Any())
				return true;

			var childTypes = ChildTypes.OrderBy(c => c.Key).ToArray();
			var originalChildTypes = originaTypeData.ChildTypes.OrderBy(c => c.Key).ToArray();
			if (childTypes.Where((t, i) => t.HasChanges(originalChildTypes[i])).Any())
				return true;

			// No ordering here, so swapping two sort entries is reported as a change.
			var sort = Sort.ToArray();
			var originalSort = originaTypeData.Sort.ToArray();
			if (sort.Where((t, i) => t.HasChanges(originalSort[i])).Any())
				return true;

			// Catalogs pair by Name and recursion paths by DisplayName; catalogs named B, A versus
			// A, B both sort to A, B and compare equal.
			var catalogs = Catalogs.OrderBy(c => c.Name).ToArray();
			var originalCatalogs = originaTypeData.Catalogs.OrderBy(c => c.Name).ToArray();
			if (catalogs.Where((t, i) => t.HasChanges(originalCatalogs[i])).Any())
				return true;

			var recursionPaths = RecursionPaths.OrderBy(r => r.DisplayName).ToArray();
			var originalRecursionPaths = originaTypeData.RecursionPaths.OrderBy(r => r.DisplayName).ToArray();
			if (recursionPaths.Where((t, i) => t.HasChanges(originalRecursionPaths[i])).Any())
				return true;
			
			return false;
		}
	}
}

/*
 * Registry and storage for entity editor form layouts. Control creators are registered and looked
 * up by EntityType, by property, or by property and name, and item creators by prefix. Layouts are
 * read as strings, saved with tags and a timestamp, and deleted per type. They are also read back
 * from XML into DevExpress LayoutGroup and LayoutItem objects.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm
{
	public interface IDesignerFormService
	{
		EditorFormControlCreator GetDefaultRegisteredCreatorForType(EntityType entityType);

		EditorFormControlCreator GetRegisteredCreatorForType(IRuntimePropertyInfo propertyInfo, string name);

		List<EditorFormControlCreator> GetRegisteredCreatorsForType(IRuntimePropertyInfo propertyInfo);

		void RegisterCreator(EditorFormControlCreator creator);

		EditorFormItemCreator GetRegisteredItemForPrefix(string name);

		void RegisterItem(EditorFormItemCreator creator);

		List<EditorFormItemCreator> GetAllEditorFormItemCreators();

		string GetFormString(EntityType type, bool deepSearch = false);

		/// <summary>
		/// The timestamp is supplied by the caller as now rather than being read inside the method.
		/// </summary>
		void SaveLayout(EntityType type, string stringLayout, IEnumerable<string> tags, DateTime now);

		/// <summary>
		/// Builds a default DevExpress LayoutItem for one property of an entity inside the given
		/// group view model.
		/// </summary>
		LayoutItem GetDefaultPropertyEditor(string prefix, IRuntimePropertyInfo entityPropertyInfo,
			IEntity entity, BaseLayoutViewModel groupViewModel);

		void DeleteLayout(EntityType type);

		void ReadLayoutGroupFromXml(LayoutGroup group, XmlReader xml, EntityType type);

		void ReadLayoutItemFromXml(LayoutControlReadElementFromXMLEventArgs e, LayoutItem item);
	}
}

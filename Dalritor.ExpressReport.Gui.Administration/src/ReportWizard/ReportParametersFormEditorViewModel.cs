/*
 * Edits the form layout for a report's parameter entity type. The layout string is read from and
 * written back to the report's custom WPF parameters form, and saving ends editing and closes. The
 * offered layout items and properties hide the Name, Group and UID members and any member that
 * belongs to a virtual parameter, so only the remaining parameters can be placed on the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Dalritor.Common.Resource;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.ExpressReport;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.TypeEditors.FormEditor;
using DevExpress.Xpf.LayoutControl;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
	public class ReportParametersFormEditorViewModel : EntityTypeFormEditorViewModel
	{
		public ReportParametersFormEditorViewModel(ExpressReport expressReport,
			IExpressionEditorFactory expressionEditorFactory, IDesignerFormService editorFormWpfFactory, IUIApplicationService uiApplicationService, 
			IListViewSettingsService listViewSettingsService, IExpressionConverter expressionConverter,
			IDesignerEntityFormService designerEntityFormService)
			: base(expressReport.ParametersReportEntityType, expressionEditorFactory, editorFormWpfFactory, uiApplicationService,
				listViewSettingsService, expressionConverter, designerEntityFormService
				)
		{
			_designerEntityFormService = designerEntityFormService;
			ExpressReport = expressReport;
		}

		public override string SaveButtonCaption => Dalritor.Common.Resource.Properties.Resources.ExtendedActions_EndEditing;

		/// <summary>
		/// Icons are loaded by path from the common resource assembly.
		/// </summary>
		public override ImageSource SaveButtonIcon => ImageResourceHelper.GetImage("Image/new_dalritor/operation_success_16.png", "Dalritor.Common.Resource");

		public override ImageSource SaveButtonLargeIcon => ImageResourceHelper.GetImage("Image/new_dalritor/operation_success_32.png", "Dalritor.Common.Resource");

		public override bool CloseAfterSave => true;

		private ExpressReport ExpressReport { get; }

		private readonly IDesignerEntityFormService _designerEntityFormService;

		public override string GetFormString()
		{
			return ExpressReport.CustomParametersFormWpf;
		}

		/// <summary>
		/// Only the layout string is stored; the tags and the time are ignored.
		/// </summary>
		public override void SaveLayout(string stringLayout, IEnumerable<string> tags, DateTime now)
		{
			ExpressReport.CustomParametersFormWpf = stringLayout;
		}

		public override IEnumerable<LayoutItem> GetAvailableItems()
		{
			var findLayoutItems = _designerEntityFormService.GetAllAvailableLayoutItemsWithStandardControlsDesignForType(Type);
			var newItems = new List<LayoutItem>();
			foreach (var item in findLayoutItems)
			{
				// Name, Group and UID are never offered as layout items.
				if (item.Name != "Name" && item.Name != "Group" && item.Name != "UID")
				{
					// Items are matched to parameters by key, and an item with no matching
					// parameter is kept.
					var param = ExpressReport.Parameters.FirstOrDefault(it => it.Key == item.Name);
					if (param == null || !param.IsVirtual)
					{
						newItems.Add(item);
					}
				}
			}
			return newItems;
		}

		protected override bool CustomPropertyFilterFunc(IRuntimePropertyInfo propertyInfo)
		{
			if (propertyInfo.Name == "Name" || propertyInfo.Name == "Group" ||
				propertyInfo.Name == "UID")
				return false;
			// Applies the same exclusions as GetAvailableItems to property infos. Only fake report
			// properties carry the parameter, and virtual ones are dropped before the base filter
			// runs.
			if (propertyInfo is FakeReportEntityPropertyInfo fakeReportEntityPropertyInfo && 
			fakeReportEntityPropertyInfo.ExpressParameter.IsVirtual)
				return false;
			return base.CustomPropertyFilterFunc(propertyInfo);
		}
	}
}

/*
 * Application subclass that, at startup, hands every type editor page and editor form design
 * creator found in the root container to the services that use them. It also adds Infragistics
 * localization and style reload to the base style handling.
 */
using System.Globalization;
using System.Linq;
using StructureMap;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.TypeEditors;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.Controls.Helpers;

namespace Dalritor.Wpf.Controls.AppStart
{
	public class Application : App
	{
		/// <summary>
		/// Выполнение работы при запуске приложения, зависящее от типа приложения
		/// </summary>
		protected override void DoAdditionalWork(IContainer rootContainer)
		{
			var typeEditorService = rootContainer.GetInstance<IEntityTypeEditorService>();
			// Pages are registered in ascending Order, so the editor service receives them sorted
			// rather than in container order.
			foreach (var typeEditorPage in rootContainer.GetAllInstances<IEntityTypeEditorPage>().OrderBy(it => it.Order))
				typeEditorService.RegisterEntityTypeEditorPage(typeEditorPage);

			var entityFormService = rootContainer.GetInstance<IDesignerEntityFormService>();
			foreach (var creator in rootContainer.GetAllInstances<EditorFormItemDesignCreator>())
				entityFormService.RegisterItem(creator);

			// Item creators and control creators go to separate registration methods of the same
			// form service.
			foreach (var creator in rootContainer.GetAllInstances<EditorFormControlDesignCreator>())
				entityFormService.RegisterCreator(creator);
		}

		protected override void LoadStyles(CultureInfo currentCulture)
		{
			base.LoadStyles(currentCulture);
			// Base styles load first, then Infragistics controls are localized for the same
			// culture.
			InfragisticsHelper.LocalizeControls(currentCulture);
		}

		protected override void ReloadStyles(IConfigurationService configService)
		{
			base.ReloadStyles(configService);
			InfragisticsHelper.InfragisticsControlsStyleReload(configService);
		}
	}
}

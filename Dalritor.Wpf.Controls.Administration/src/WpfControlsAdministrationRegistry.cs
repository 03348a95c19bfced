/*
 * StructureMap registry for the administration controls. It merges four other registries, binds
 * single services as singletons, and builds plugin lists of editor pages, app command providers,
 * form control and item creators, and dependency providers. Repeated Add calls for the same plugin
 * type append to a list rather than replacing, so a consumer asking for all instances receives
 * each added type.
 */
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Interfaces;
using Dalritor.Wpf.Controls.TypeEditors;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls;
using StructureMap;
using Dalritor.Core.Dependency;
using Dalritor.Wpf.Controls.AdminConsole;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.ImportExport;
using Dalritor.Wpf.Controls.Log;
using Dalritor.Wpf.Controls.MessageWindow;
using Dalritor.Wpf.Controls.Module;
using Dalritor.ExpressionEditor.Expressions;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.TypeEditors.FormEditor;
using Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor;
using Dalritor.Wpf.Controls.TypeEditors.TriggersEditor;

namespace Dalritor.Wpf.Controls
{
	public class WpfControlsAdministrationRegistry : Registry
	{
		public WpfControlsAdministrationRegistry()
		{
			// The included registries' registrations become part of any container built with this
			// registry.
			IncludeRegistry<ImportExportModuleRegistry>();
			IncludeRegistry<WpfControlsAdministrationModuleRegistry>();
			IncludeRegistry<AdminConsoleModuleRegistry>();
			IncludeRegistry<MessageWindowRegistry>();

			For<IFormManager>().Use<Controls.Interfaces.FormManager>().Singleton();

			// The instance also carries the name oldExpressionEditorFactory, so it can be selected
			// by name as well as resolved as the default.
			For<IExpressionEditorFactory>().Use<ExpressionEditorFactory>().Named("oldExpressionEditorFactory").Singleton();

			// One container-wide instance means every consumer shares the same in-memory list of
			// registered pages.
			For<IEntityTypeEditorService>().Use<EntityTypeEditorService>().Singleton();

			For<IDesignerEntityFormService>().Use<DesignerEntityFormService>().Singleton();
			For<ITriggersViewModelFactory>().Use<TriggersViewModelFactory>().Singleton();
			For<ITriggerActionsViewModelFactory>().Use<TriggerActionsViewModelFactory>().Singleton();
			For<IEditRoleService>().Use<EditRoleService>().Singleton();

			// Two creators are added to the same plugin type, each as its own singleton.
			For<ISingletonViewCreator<ISingletonView>>()
				.Add<MainAdminControlPresenterCreator>()
				.Singleton();

			For<ISingletonViewCreator<ISingletonView>>()
				.Add<LogViewControlCreator>()
				.Singleton();

			// These two have no Singleton call, so the container's default lifecycle applies to
			// them.
			For<IAppCommandProvider>().Add<AdministrationAppCommandProvider>();
			For<IAppCommandProvider>().Add<ImportExportAppCommandProvider>();

			// Six page types are appended one by one to the IEntityTypeEditorPage list.
			For<IEntityTypeEditorPage>()
				.Add<MetaPropertiesPage>();

			For<IEntityTypeEditorPage>()
				.Add<EditorFormPage>();

			For<IEntityTypeEditorPage>()
				.Add<ListViewSettingsPage>();

			For<IEntityTypeEditorPage>()
				.Add<TriggersPage>();

			For<IEntityTypeEditorPage>()
				.Add<DesktopPage>();

			For<IEntityTypeEditorPage>()
				.Add<UserProfilePage>();

			For<EditorFormControlCreator>()
				.Add<EditFormEditCreator>();

			For<EditorFormControlCreator>()
				.Add<ExpressionEditCreator>();

			// The constructor argument of type EditorFormControlCreator is filled with the
			// instance named ArrayGridEditCreator rather than the default.
			For<EditorFormControlDesignCreator>()
				.Add<ArrayGridEditDesignerCreator>().Ctor<EditorFormControlCreator>().Named("ArrayGridEditCreator");

			For<EditorFormControlDesignCreator>()
				.Add<ArrayListBoxEditDesignerCreator>().Ctor<EditorFormControlCreator>().Named("ArrayListBoxEditCreator");

			For<EditorFormControlDesignCreator>()
				.Add<ReferenceLookUpEditDesignerCreator>().Ctor<EditorFormControlCreator>().Named("ReferenceLookUpEditCreator");

			// Three item design creators are appended to the EditorFormItemDesignCreator list.
			For<EditorFormItemDesignCreator>().Add<EditorForm.ItemCreators.ExpressionLabelDesignCreator>();

			For<EditorFormItemDesignCreator>().Add<EditorForm.ItemCreators.EntityHyperlinkDesignCreator>();

			For<EditorFormItemDesignCreator>().Add<EditorForm.ItemCreators.GridCatalogDesignCreator>();
			
			// Six dependency providers are appended to the IDalritorDependencyProvider list, one
			// per Add call.
			For<IDalritorDependencyProvider>().Add<MetaPropertiesDependencyProvider>();
			For<IDalritorDependencyProvider>().Add<EntityFormDependencyProvider>();
			For<IDalritorDependencyProvider>().Add<ListViewDependencyProvider>();
			For<IDalritorDependencyProvider>().Add<TriggersDependencyProvider>();
			For<IDalritorDependencyProvider>().Add<DesktopDependencyProvider>();
			For<IDalritorDependencyProvider>().Add<UserProfileDependencyProvider>();
		}
	}
}

/*
 * StructureMap registry that wires the WPF controls layer. It first pulls in two module
 * registries, then maps service interfaces to implementations, some as container-wide singletons
 * and the rest with StructureMap's default lifecycle. Several services are forwarded so that two
 * or three type names resolve to one singleton. Plugin families such as IAppCommandProvider,
 * ISingletonViewCreator, EditorFormItemCreator and EditorFormControlCreator are built up with Add,
 * so consumers asking for all instances get every registered entry, and three control creators are
 * also named so they can be fetched one by one.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataTree.TreeLoaders;
using Dalritor.Core.Expressions;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.About;
using Dalritor.Wpf.Controls.AdminConsole;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Commands.EntityAppCommandProviders;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Copy;
using Dalritor.Wpf.Controls.Documents;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls;
using Dalritor.Wpf.Controls.EditorForm.ItemCreators;
using Dalritor.Wpf.Controls.ExpressionEditor;
using Dalritor.Wpf.Controls.Module;
using Dalritor.Wpf.Controls.PropertyGridControl;
using Dalritor.Wpf.Controls.ReleaseNotes;
using Dalritor.Wpf.Controls.Search;
using Dalritor.Wpf.Controls.Security;
using Dalritor.Wpf.Controls.StatusBar;
using Dalritor.Wpf.Controls.Tree;
using Dalritor.Core.LongOperation;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.ProgressBar;
using Dalritor.Wpf.Controls.RecentActions;

namespace Dalritor.Wpf.Controls
{
    /// <summary>
    /// All registration happens in the constructor, which runs when the registry is handed to a
    /// container.
    /// </summary>
    public class WpfControlsRegistry : StructureMap.Registry
    {
        public WpfControlsRegistry()
        {
            // The two module registries are included before this registry's own mappings are
            // declared.
            IncludeRegistry<WpfControlsModuleRegistry>();
            IncludeRegistry<DataStructControlsModuleRegistry>();
            // The main window's view model is the application's UI service; both names give the one
            // instance. The services below are those the start-up, the main window and the command
            // providers are built with.
            this.For<MainWindowViewModel>().Use<MainWindowViewModel>().Singleton();
            this.Forward<MainWindowViewModel, IUIApplicationService>();
            // Entries marked Singleton live as long as the container. Those without it use
            // StructureMap's default lifecycle, so each separate resolve builds a new object.
            this.For<IAppCommandService>().Use<AppCommandService>().Singleton();
            this.For<ICommandsConfigurationService>().Use<CommandsConfigurationService>();
            this.For<ICurrentDataService>().Use<CurrentDataService>().Singleton();
            this.For<ILongOperationExecutor>().Use<LongOperationExecutor>();
            this.For<IWpfContextMenuService>().Use<WpfContextMenuService>();
            this.For<ICustomCollectionViewersProvider>().Use<CustomCollectionViewersProvider>().Singleton();
            // The start-up registers the editor creators in the form service; the editor form
            // factory must see them, so both names give the one instance.
            this.For<EditorFormWpfFactory>().Use<EditorFormWpfFactory>().Singleton();
            // With both forwards, the concrete factory, IDesignerFormService and
            // IEditorFormFactory all resolve to the same singleton.
            this.Forward<EditorFormWpfFactory, IDesignerFormService>();
            this.Forward<EditorFormWpfFactory, IEditorFormFactory>();
            // The grid and command factories have no lifecycle set, so each consumer resolved
            // separately gets its own factory object.
            this.For<IEntitiesGridFactory>().Use<EntitiesGridFactory>();
            this.For<IEntityCommandFactory>().Use<EntityCommandFactory>();
            this.For<IEntitiesCommandFactory>().Use<EntitiesCommandFactory>();
            this.For<IEntityTypeCommandFactory>().Use<EntityTypeCommandFactory>();
            this.For<IDocumentCommandFactory>().Use<DocumentCommandFactory>();
            this.For<IDesktopCommandFactory>().Use<DesktopCommandFactory>();
            // The module registers what reopens each recent action in these services, so they are
            // shared.
            this.For<IEntityEditRecentActionService>().Use<EntityEditRecentActionService>().Singleton();
            this.For<ISearchEntityRecentActionService>().Use<SearchEntityRecentActionService>().Singleton();
            this.For<IShowEntitiesInTabRecentActionService>().Use<ShowEntitiesInTabRecentActionService>().Singleton();
            // The copy service, UI entity manager and search service are singletons, so every view
            // that resolves them receives the same object.
            this.For<IEntityCopyService>().Use<EntityCopyService>().Singleton();
            this.For<IUIEntityManager>().Use<UIEntityManager>().Singleton();
            this.For<IFileEditService>().Use<FileEditService>();
            this.For<ISearchEntityService>().Use<SearchEntityService>().Singleton();
            this.For<IStatusBarFactory>().Use<StatusBarFactory>();
            this.For<IStatusBarExpanderProvider>().Use<StatusBarExpanderProvider>().Singleton();
            this.For<IReleaseNotesService>().Use<ReleaseNotesService>();
            this.For<IEditUserService>().Use<EditUserService>().Singleton();
            // Add registers extra instances instead of replacing a default, so resolving all
            // ISingletonViewCreator<ISingletonView> instances yields these three creators, each
            // held as a singleton.
            this.For<ISingletonViewCreator<ISingletonView>>().Add<WpfTreeControl2Creator>().Singleton();
            this.For<ISingletonViewCreator<ISingletonView>>().Add<EntityPropertyGridCreator>().Singleton();
            this.For<ISingletonViewCreator<ISingletonView>>().Add<DocumentListControlNewCreator>().Singleton();
            // Each of these seven providers joins the IAppCommandProvider family. A consumer
            // taking all instances sees the commands of every one of them, and none is marked
            // singleton.
            this.For<IAppCommandProvider>().Add<AboutAppCommandProvider>();
            this.For<IAppCommandProvider>().Add<WpfControlsAppCommandProvider>();
            this.For<IAppCommandProvider>().Add<ControlsAppCommandProvider>();
            this.For<IAppCommandProvider>().Add<EntityAppCommandProvider>();
            this.For<IAppCommandProvider>().Add<DataStructControlsAppCommandProvider>();
            this.For<IAppCommandProvider>().Add<SecurityControlsAppCommandProvider>();
            this.For<IAppCommandProvider>().Add<WpfTreeControlAppCommandProvider>();
            // Editor form item creators are added without names, so they are reached by requesting
            // the whole family.
            this.For<EditorFormItemCreator>().Add<EntityHyperlinkCreator>();
            this.For<EditorFormItemCreator>().Add<ExpressionLabelCreator>();
            this.For<EditorFormItemCreator>().Add<GridCatalogCreator>();
            // Control creators for editor form properties form one family. Most are unnamed, so
            // they are only reachable as part of the full list.
            this.For<EditorFormControlCreator>().Add<RecurrenceEditCreator>();
            this.For<EditorFormControlCreator>().Add<YearsDurationEditCreator>();
            this.For<EditorFormControlCreator>().Add<HoursDurationEditCreator>();
            this.For<EditorFormControlCreator>().Add<PasswordWithConfirmEditCreator>();
            this.For<EditorFormControlCreator>().Add<PasswordBoxEditCreator>();
            this.For<EditorFormControlCreator>().Add<MaskTextEditCreator>();
            this.For<EditorFormControlCreator>().Add<StringEditCreator>();
            this.For<EditorFormControlCreator>().Add<TextEditCreator>();
            this.For<EditorFormControlCreator>().Add<RichTextBoxEditCreator>();
            this.For<EditorFormControlCreator>().Add<MemoEditCreator>();
            this.For<EditorFormControlCreator>().Add<SpinEditCreator>();
            this.For<EditorFormControlCreator>().Add<PopupCalcEditCreator>();
            this.For<EditorFormControlCreator>().Add<CheckEditCreator>();
            this.For<EditorFormControlCreator>().Add<DateEditCreator>();
            this.For<EditorFormControlCreator>().Add<PopupColorEditCreator>();
            this.For<EditorFormControlCreator>().Add<ColorEditCreator>();
            this.For<EditorFormControlCreator>().Add<FileEditCreator>();
            this.For<EditorFormControlCreator>().Add<HtmlFileViewerEditCreator>();
            this.For<EditorFormControlCreator>().Add<IconEditCreator>();
            this.For<EditorFormControlCreator>().Add<ImageEditCreator>();
            this.For<EditorFormControlCreator>().Add<PopupImageEditCreator>();
            // Named with its class name, so code can fetch this creator directly, e.g.
            // GetInstance<EditorFormControlCreator>("ArrayGridEditCreator"), while it still
            // appears in the full list.
            this.For<EditorFormControlCreator>().Add<ArrayGridEditCreator>().Named(nameof(ArrayGridEditCreator));
            this.For<EditorFormControlCreator>().Add<ArrayListBoxEditCreator>().Named(nameof(ArrayListBoxEditCreator));
            this.For<EditorFormControlCreator>().Add<ComboBoxEditCreator>();
            this.For<EditorFormControlCreator>().Add<ReferenceLookUpEditCreator>().Named(nameof(ReferenceLookUpEditCreator));
            this.For<EditorFormControlCreator>().Add<UrlEditCreator>();
            // Expression editor services: only the info service is a singleton, and the lexer,
            // suggester, context, completion, text marker and tooltip services are built anew for
            // each separate resolve.
            this.For<IExpressionsInfoService>().Use<ExpressionsInfoService>().Singleton();
            this.For<ITokensLexerService>().Use<TokensLexerService>();
            this.For<IAutoCompletionSuggester>().Use<AutoCompletionSuggester>();
            this.For<IExpressionEntityTypeContextService>().Use<ExpressionEntityTypeContextService>();
            this.For<ICompletionDataService>().Use<ExpressionCompletionDataService>();
            this.For<ITextMarkerContextFactory>().Use<TextMarkerContextFactory>();
            this.For<IExpressionToolTipService>().Use<ExpressionTokenToolTipService>();
        }
    }
}

/*
 * Grid view model that turns on AllowSetCurrentData in its constructor and adds an IsEmptyValue
 * flag. Its constructor passes every dependency unchanged to SimpleEntitiesGridViewModel,
 * reordering only the context menu service.
 */
using System.Windows;
using System.Windows.Threading;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Dialogs;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;


namespace Dalritor.Wpf.Controls.Grid
{
    public class EntitiesGridViewModel : SimpleEntitiesGridViewModel
    {
        private bool _isEmptyValue;

        public EntitiesGridViewModel(IEntitiesRepository<IEntity> entityRepository, bool isAsync,
            bool loadImmediately,
            IRuntimePropertyInfo displayProperty,
            IRuntimePropertyInfo parentProperty, IRefreshableControl parentControl, ISqlAdapter sqlAdapter,
            IExpressionEvaluator expressionEvaluator, IWpfContextMenuService contextMenuService,
            IConfigurationService configurationService, IUIApplicationService uiApplicationService,
            ISecurityService securityService, IAppCommandProvider appCommandProvider,
            IEntitiesGridFactory entitiesGridFactory, IEntityRepositoryFactory entityRepositoryFactory,
            IUIEntityManager uiEntityManager) : base(entityRepository, isAsync, loadImmediately, displayProperty,
            parentProperty, parentControl, sqlAdapter, expressionEvaluator, configurationService, uiApplicationService,
            securityService, appCommandProvider, entitiesGridFactory, contextMenuService, entityRepositoryFactory,
            uiEntityManager)
        {
            // With this flag true, EntitiesGrid's double-click handler does not fall back to
            // raising DefaultActionFired for this view model, unless the flag is changed later.
            AllowSetCurrentData = true;
        }

        public bool IsEmptyValue
        {
            get { return _isEmptyValue; }
            set
            {
                // Setting the flag to true also clears SelectedItems, so an empty value and a
                // selection never stand together. The clear runs on every true assignment, even
                // when the value was already true. Setting it to false leaves the selection
                // untouched.
                SetPropertyValue(ref _isEmptyValue, value, nameof(IsEmptyValue));
                if (value)
                    SelectedItems.Clear();
            }
        }
    }
}

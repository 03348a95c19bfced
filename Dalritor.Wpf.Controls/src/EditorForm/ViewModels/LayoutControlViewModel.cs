/*
 * Acts as the root of the editor form's view-model tree: it has no parent and holds the edited
 * entity, the expression evaluator and the view-only flag. Child editors call RunTriggerOnChange
 * after writing a property. It runs the on-change triggers that fire for that property and returns
 * the names of the properties the triggers changed. BeginLoad and EndLoad bracket loading, and
 * triggers are skipped while loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Ribbon;

namespace Dalritor.Wpf.Controls.EditorForm.ViewModels
{
    public class LayoutControlViewModel : BaseLayoutViewModel
    {
        private readonly ITriggersService _triggersService;
        private readonly IEntityManager _entityManager;

        public LayoutControlViewModel(IEntity entity, IRefreshableControl parentControl, IExpressionEvaluator expressionEvaluator, ITriggersService triggersService,
            IEntityManager entityManager, bool isEntityOpenedOnlyForView)
            : base(null)
        {
            _triggersService = triggersService;
            _entityManager = entityManager;
            ExpressionEvaluatorInstance = expressionEvaluator;
            IsEntityOpenedOnlyForView = isEntityOpenedOnlyForView;
            Entity = entity;
            ParentControl = parentControl;
        }

        public override IEntity Entity { get; }

        public IRefreshableControl ParentControl { get; }


        private bool _hasValidationError;

        public bool HasValidationError
        {
            get { return _hasValidationError; }
            // Setting the flag makes the parent control's save command re-check whether it can
            // run, when the parent exposes such a command.
            set
            {
                _hasValidationError = value;
                (ParentControl as IChangeableRibbonControl)?.SaveCommand?.OnCanExecuteChanged();
            }
        }

        public override IExpressionEvaluator ExpressionEvaluatorInstance { get; }

        public override bool IsEntityOpenedOnlyForView { get; }


        public event EventHandler EntityChanged;

        public event Action<BaseEntityListDataContext> CurrentDataChanged;

        public override void OnEntityPropertyChanged(RefreshFormDb refreshFromDb)
        {
            base.OnEntityPropertyChanged(refreshFromDb);
            // Every entity-wide change also raises EntityChanged, after the base handling.
            EntityChanged?.Invoke(this, new EventArgs());
        }

        public void OnCurrentDataChanged(BaseEntityListDataContext listDataContext)
        {
            CurrentDataChanged?.Invoke(listDataContext);
        }

        public IEnumerable<string> RunTriggerOnChange(IRuntimePropertyInfo runtimePropertyInfo)
        {
            // While loading, no trigger runs and an empty list is returned, so values set during
            // loading do not fire triggers.
            if (_isLoading) return new string[] { };
            // Triggers come from the entity type with inheritance, and each firing trigger acts on
            // a one-item list holding this entity. Only property-change results contribute names;
            // these are de-duplicated and materialized so the triggers run once, here, not on
            // every enumeration.
            return _triggersService.GetAllTriggersForTypeWithInheritance(Entity.EntityType)
                .OfType<IOnChangeTrigger>().Where(it => it.TriggerShouldFire(runtimePropertyInfo))
                .SelectMany(it =>
                {
                    var actionResults = it.RunTriggerActions(Entity.EntityType, new List<IEntity>() { Entity }, ExpressionEvaluatorInstance, _entityManager);
                    return actionResults.OfType<IPropertyChangeActionResult>().Select(r => r.PropertyName);
                }).Distinct().ToList();
        }

        /// <summary>
        /// Only BeginLoad and EndLoad change this plain flag, so nested Begin/End pairs are not
        /// counted.
        /// </summary>
        private bool _isLoading;

        public void BeginLoad()
        {
            _isLoading = true;
        }

        public void EndLoad()
        {
            _isLoading = false;
        }
    }
}

/*
 * Forms a tree of form layout view models. Each node registers itself with its parent on
 * construction and, by default, takes the entity, the expression evaluator and the view-only flag
 * from that parent. Read-only state, visibility and label text come from evaluating expressions
 * against the entity. Results of constant expressions are cached until the expression is replaced,
 * while other expressions are evaluated on every read. Entity change notifications and Refresh
 * calls pass from each node down to all of its children.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Wpf.Controls.EditorForm.ViewModels
{
    /// <summary>
    ///     Представляет базовую модель отображения
    /// </summary>
    public abstract class BaseLayoutViewModel : ViewModelBase
    {
        /// <summary>
        /// These defaults make a node editable and visible until an expression is assigned.
        /// </summary>
        private Expression _isReadOnlyExpression = Expression.Constant(false);
        private Expression _isVisibleExpression = Expression.Constant(true);

        /// <summary>
        ///     Кэшированное значение для IsReadOnly
        /// </summary>
        private bool? _isReadOnly;

        /// <summary>
        ///     Кэшированное значение для IsVisible
        /// </summary>
        private bool? _isVisible;

        /// <summary>
        /// Filled only by child constructors, and nothing here removes entries, so every child
        /// created under a node keeps receiving its cascaded calls.
        /// </summary>
        private readonly List<BaseLayoutViewModel> _childViewModels = new List<BaseLayoutViewModel>();

        protected BaseLayoutViewModel(BaseLayoutViewModel parentViewModel)
        {
            ParentViewModel = parentViewModel;
            if (parentViewModel != null)
            {
                parentViewModel._childViewModels.Add(this);
            }
        }

        /// <summary>
        ///  Родительская модель
        /// </summary>
        public BaseLayoutViewModel ParentViewModel { get; }

        /// <summary>
        /// Resolved through the parent chain up to the first ancestor that overrides it.
        /// </summary>
        public virtual IEntity Entity => ParentViewModel.Entity;

        /// <summary>
        ///     Формула для IsReadOnly
        /// </summary>
        public Expression IsReadOnlyExpression
        {
            get { return _isReadOnlyExpression; }
            set
            {
                // Compared by reference, so assigning the same instance raises no notifications.
                if (_isReadOnlyExpression == value)
                    return;

                // Expression.Empty is stored as a false constant, so clearing the formula makes
                // the node editable; the cache is reset and IsEnabled is notified too because it
                // is derived from IsReadOnly.
                _isReadOnlyExpression = value == Expression.Empty ? Expression.Constant(false) : value;

                _isReadOnly = null;
                OnPropertyChanged("IsReadOnly");
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        ///     <para xml:lang="ru">Формула задающая значение для IsVisible.</para>
        /// </summary>
        public Expression IsVisibleExpression
        {
            get { return _isVisibleExpression; }
            set
            {
                if (_isVisibleExpression == value)
                    return;

                // Here Expression.Empty means visible, and both IsVisible and IsHidden are
                // notified because they share one cache.
                _isVisibleExpression = value == Expression.Empty ? Expression.Constant(true) : value;

                _isVisible = null;
                OnPropertyChanged("IsVisible");
                OnPropertyChanged("IsHidden");
            }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                if (_isReadOnly.HasValue)
                {
                    return _isReadOnly.Value;
                }

                // Only constant expressions are cached, since their result does not depend on the
                // entity; the bool cast requires the constant to evaluate to a bool.
                if (IsReadOnlyExpression is ConstantExpression)
                {
                    string error;
                    _isReadOnly =
                        (bool)
                            ExpressionEvaluatorInstance.Evaluate(IsReadOnlyExpression, Entity, out error);
                    return _isReadOnly.Value;
                }

                // A non-constant result that is not a bool, for example null or a string, counts
                // as not read-only.
                string evaluationError;
                var evalResult = ExpressionEvaluatorInstance.Evaluate(IsReadOnlyExpression, Entity, out evaluationError);
                return (evalResult is bool && (bool) evalResult);
            }
        }

        public virtual bool IsEnabled
        {
            get { return !IsReadOnly; }
        }

        public virtual bool IsVisible
        {
            get
            {
                if (_isVisible.HasValue)
                    return _isVisible.Value;

                if (IsVisibleExpression is ConstantExpression)
                {
                    string error;
                    _isVisible =
                        (bool)
                            ExpressionEvaluatorInstance.Evaluate(IsVisibleExpression, Entity, out error);
                    return _isVisible.Value;
                }

                string evaluationError;
                var evalResult = ExpressionEvaluatorInstance.Evaluate(IsVisibleExpression, Entity, out evaluationError);
                // Here a non-bool result counts as not visible.
                return (evalResult is bool && (bool) evalResult);
            }
        }

        public virtual bool IsHidden
        {
            get
            {
                // Shares the _isVisible cache with IsVisible, so whichever is read first fills it
                // for both.
                if (_isVisible.HasValue)
                {
                    return !_isVisible.Value;
                }

                // ReSharper disable once PossibleUnintendedReferenceComparison
                if (IsVisibleExpression is ConstantExpression)
                {
                    string error;
                    _isVisible =
                        (bool)
                            ExpressionEvaluatorInstance.Evaluate(IsVisibleExpression, Entity, out error);
                    return !_isVisible.Value;
                }

                string evaluationError;
                var evalResult = ExpressionEvaluatorInstance.Evaluate(IsVisibleExpression, Entity, out evaluationError);
                // This mirrors IsVisible: null or any non-bool value counts as hidden.
                return !(evalResult is bool) || !(bool) evalResult;
            }
        }

        /// <summary>
        /// Both delegate upward in the same way as Entity.
        /// </summary>
        public virtual IExpressionEvaluator ExpressionEvaluatorInstance => ParentViewModel.ExpressionEvaluatorInstance;

        public virtual bool IsEntityOpenedOnlyForView => ParentViewModel.IsEntityOpenedOnlyForView;

        /// <summary>
        ///     Обработчик события изменения свойства модели <see cref="BaseEntity" />
        /// </summary>
        public virtual void OnEntityPropertyChanged(RefreshFormDb refreshFromDb)
        {
            // Raised on every call, even when a cached constant result keeps the value unchanged;
            // the call then goes depth-first through all children.
            OnPropertyChanged("IsReadOnly");
            OnPropertyChanged("IsEnabled");
            OnPropertyChanged("IsVisible");
            OnPropertyChanged("IsHidden");
            if (ExpressionLabel != null && ExpressionLabel != Expression.Empty)
            {
                OnPropertyChanged("ExpressionLabelContent");
            }

            foreach (var childViewModel in _childViewModels)
            {
                childViewModel.OnEntityPropertyChanged(refreshFromDb);
            }
        }

        /// <summary>
        /// The base implementation only forwards the changed property names and raises nothing
        /// itself.
        /// </summary>
        public virtual void OnEntityPropertiesChanged(IEnumerable<string> updatedProperties)
        {
            foreach (var childViewModel in _childViewModels)
            {
                childViewModel.OnEntityPropertiesChanged(updatedProperties);
            }
        }

        public LayoutControlViewModel GetTopMostParent()
        {
            // Starts from the parent, so a node never returns itself, and climbs to the node
            // without a parent; ParentViewModel must be set, and null comes back if the top node
            // is not a LayoutControlViewModel.
            BaseLayoutViewModel topMost = ParentViewModel;
            while (topMost.ParentViewModel != null)
            {
                topMost = topMost.ParentViewModel;
            }

            return topMost as LayoutControlViewModel;
        }

        public virtual void Refresh()
        {
            // The base implementation only recurses into the children.
            foreach (var childViewModel in _childViewModels)
            {
                childViewModel.Refresh();
            }
        }

        /// <summary>
        /// Выражение, возвращающее строку для метки
        /// </summary>
        public Expression ExpressionLabel { get; set; }

        public string ExpressionLabelContent
        {
            get
            {
                // An unset or Expression.Empty label gives an empty string; otherwise the label is
                // evaluated on every read, uncached, and the result must be a string or null for
                // the cast to succeed.
                if (ExpressionLabel == null || ExpressionLabel == Expression.Empty)
                {
                    return "";
                }

                string error;
                return (string)ExpressionEvaluatorInstance.Evaluate(ExpressionLabel, Entity, out error);
            }
        }
    }
}

/*
 * Provides label text computed by evaluating LabelTextExpression against the entity, caching the
 * text when the expression is a constant and re-raising the label on entity changes.
 */
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Wpf.Controls.EditorForm.ViewModels
{
    /// <summary>
    /// Представляет модель выражения для метки
    /// </summary>
    internal class ExpressionLabelViewModel : BaseLayoutViewModel
    {
        private string _labelText;

        /// <summary>
        ///     Текст метки
        /// </summary>
        public Expression LabelTextExpression { get; set; } = Expression.Constant(true);

        public ExpressionLabelViewModel(BaseLayoutViewModel parentViewModel) : base(parentViewModel)
        {
        }

        public virtual string LabelText
        {
            get
            {
                // Any non-blank cached text is returned from then on, whatever LabelTextExpression
                // later holds; null or whitespace text never counts as cached, so such a constant
                // is evaluated again on each read.
                if (!_labelText.IsNullOrWhiteSpace())
                {
                    return _labelText;
                }

                if (LabelTextExpression is ConstantExpression)
                {
                    string error;
                    _labelText = (string)ExpressionEvaluatorInstance.Evaluate(LabelTextExpression, Entity, out error);
                    return _labelText;
                }
                
                string evaluationError;
                // Non-constant expressions are evaluated on every read, and the result must be a
                // string or null for the cast to succeed.
                return (string)ExpressionEvaluatorInstance.Evaluate(LabelTextExpression, Entity, out evaluationError);

            }
        }
        public override void OnEntityPropertyChanged(RefreshFormDb refreshFromDb)
        {
            base.OnEntityPropertyChanged(refreshFromDb);
            OnPropertyChanged("LabelText");
        }

    }
}

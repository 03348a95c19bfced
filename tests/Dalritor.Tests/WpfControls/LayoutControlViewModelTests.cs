/*
 * Tests the form view model's read-only state against a mocked evaluator that returns queued
 * results and counts its calls. Each test sets a formula and queues the values the evaluator
 * should give. It then reads IsReadOnly or IsEnabled. The call counter shows whether a read
 * evaluated the formula again or reused a kept value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Moq;
using Xunit;

namespace Dalritor.Tests.WpfControls
{
    /// <summary>
    /// The read-only state of an editor form, worked out from its formula by the expression
    /// evaluator (no WPF type is touched: the form's view model only evaluates expressions).
    /// </summary>
    public class LayoutControlViewModelTests
    {
        private readonly Mock<IEntity> _entity = new Mock<IEntity>();
        private readonly Mock<IExpressionEvaluator> _evaluator = new Mock<IExpressionEvaluator>();
        /// <summary>
        /// Results are dequeued in call order, so each test queues one value per evaluation it
        /// expects; an unplanned evaluation on an empty queue throws.
        /// </summary>
        private readonly Queue<object> _results = new Queue<object>();
        private int _evaluations;

        public LayoutControlViewModelTests()
        {
            string error;
            // Matches evaluations for this entity whatever the other arguments are, so every read
            // of the form goes through this counter.
            _evaluator.Setup(e => e.Evaluate(It.IsAny<Expression>(), _entity.Object, out error, It.IsAny<EntityContext>(), It.IsAny<object>(),
                    It.IsAny<IRuntimePropertyInfo>(), It.IsAny<bool>(), It.IsAny<bool>()))
                .Returns(() =>
                {
                    _evaluations++;
                    return _results.Dequeue();
                });
        }

        private LayoutControlViewModel CreateForm()
        {
            return new LayoutControlViewModel(_entity.Object, null, _evaluator.Object, null, null, false);
        }

        [Fact]
        public void ConstantFormula_IsEvaluatedOnce_WhileAFormulaOfTheEntityIsEvaluatedAtEachRead()
        {
            var form = CreateForm();
            form.IsReadOnlyExpression = Expression.Constant(true);
            _results.Enqueue(true);

            Assert.True(form.IsReadOnly);
            Assert.True(form.IsReadOnly);
            // Two reads of a constant formula give only one evaluation, so its result is kept
            // after the first read.
            Assert.Equal(1, _evaluations);

            form.IsReadOnlyExpression = Expression.Equal(Expression.EntityProperty("State"), "Closed");
            _results.Enqueue(true);
            _results.Enqueue(false);

            Assert.True(form.IsReadOnly);
            Assert.False(form.IsReadOnly);
            // The formula on the entity's State is evaluated on both reads, 1 + 2 = 3, giving true
            // and then false.
            Assert.Equal(3, _evaluations);
        }

        [Fact]
        public void FormulaWithoutABooleanResult_LeavesTheFormEditable_AndAClearedFormulaMeansEditable()
        {
            var form = CreateForm();
            var changed = new List<string>();
            ((INotifyPropertyChanged)form).PropertyChanged += (sender, args) => changed.Add(args.PropertyName);

            form.IsReadOnlyExpression = Expression.EntityProperty("Comment");
            _results.Enqueue("text");

            Assert.False(form.IsReadOnly);
            // A string result reads as not read-only, and exactly two notices have been raised so
            // far, IsReadOnly then IsEnabled.
            Assert.Equal(new[] { "IsReadOnly", "IsEnabled" }, changed);

            form.IsReadOnlyExpression = Expression.Empty;
            _results.Enqueue(false);

            // After the formula is cleared the form is enabled, and the stored formula is a
            // constant expression rather than the empty one.
            Assert.True(form.IsEnabled);
            Assert.IsType<Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.ConstantExpression>(form.IsReadOnlyExpression);
        }
    }
}

/*
 * Checks the WinForms expression and filter editors that ExpressionEditorFactory builds over a
 * three-property Equipment model. The constructor prepares a virtual display and a model with
 * numeric, text, Boolean and date value types. It also builds parsing, validation, evaluation and
 * conversion objects that share one mocked data struct service returning that model, and builds
 * the factory from them with most other parts null. The tests then drive the editor's property
 * menu and its expression context menu, reading the expression back as text after each click.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Logging;
using Dalritor.ExpressionEditor.Expressions;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.Expressions;
using Moq;
using Xunit;

namespace Dalritor.Tests.ExpressionEditor
{
    /// <summary>
    /// The WinForms filter editor as the registered "old" factory builds it, over a small model:
    /// its property menu offers the entity type's properties, and choosing one puts it into the
    /// selected operand of the expression.
    /// </summary>
    [Collection(WinFormsCollection.Name)]
    public class ExpressionEditorControlTests
    {
        /// <summary>
        /// Equipment has Price (decimal), Weight (double) and Owner, a reference back to Equipment
        /// itself.
        /// </summary>
        private readonly EntityType _equipment;
        private readonly ExpressionEditorFactory _factory;

        public ExpressionEditorControlTests()
        {
            // Called before any control is built, because every test here creates WinForms
            // controls.
            VirtualDisplay.EnsureAvailable();

            var model = new Model(null, null, null);
            foreach (var type in new[] { typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal), typeof(string), typeof(bool), typeof(DateTime) })
                model.AddEntityType(new ValueEntityType(model, type.Name, type));
            var equipment = new ReferenceModelEntityType("Equipment");
            model.AddEntityType(equipment);
            equipment.AddProperty("Price", model.GetEntityType(typeof(decimal).Name), model.GetMaxMemberIdAndIncrement());
            equipment.AddProperty("Weight", model.GetEntityType(typeof(double).Name), model.GetMaxMemberIdAndIncrement());
            equipment.AddProperty("Owner", equipment, model.GetMaxMemberIdAndIncrement());
            _equipment = equipment;

            // The validator, evaluator, converter and factory are all given this one mock, whose
            // only setup is GetModel.
            var dataStructService = new Mock<IDataStructService>();
            dataStructService.Setup(s => s.GetModel()).Returns(model);
            // One parsing object is passed to the evaluator, the converter and the factory, so all
            // of them use the same lexer factory and parser.
            var parsing = new ExpressionParsing(new TypedLogger<ExpressionParsing>(), new DalritorLexerFactory(), new DalritorExpressionParser());
            var validator = new ExpressionValidator(null, null, dataStructService.Object);
            var evaluator = new ExpressionEvaluator(dataStructService.Object, null, null, parsing, null, validator, null);
            _factory = new ExpressionEditorFactory(null, Mock.Of<IConfigurationService>(), dataStructService.Object, null, evaluator,
                parsing, validator, null, null, null, new ExpressionConverter(parsing, null, null, validator), null, null);
        }

        [Fact]
        public void TheFilterEditorOffersTheTypesPropertiesAndPutsTheChosenOneIntoTheSelectedOperand()
        {
            var editor = (ExpressionEditorControl)_factory.CreateFilterEditorControl(new EntityTypeContext(_equipment));
            var offered = editor.sourcePropertyContextMenuStrip.Items.OfType<ToolStripMenuItem>().ToList();
            // The properties are expected in the order Owner, Price, Weight, not in the order they
            // were added.
            Assert.Equal(new[] { "Owner", "Price", "Weight" }, offered.Select(item => item.Text));

            editor.SetExpression("Price > 5");
            var panel = editor.Controls.OfType<ExpressionPanelControl>().Single();
            // Makes the first operand, Price, the active button, so a choice from the menu goes
            // into it.
            panel.ActiveCheckedButton = panel.OperandControls[0];
            // Choosing Weight is expected to replace Price both in the expression text and in the
            // operand button's caption.
            offered.Single(item => item.Text == "Weight").PerformClick();

            Assert.Equal("Weight > 5", editor.ExpressionString);
            Assert.Equal("Weight", panel.OperandControls[0].Text);
        }

        [Fact]
        public void APropertyOfATypeTheOperandCannotTakeIsGreyedAndRejected()
        {
            var editor = (ExpressionEditorControl)_factory.CreateFilterEditorControl(new EntityTypeContext(_equipment));
            editor.SetExpression("Price > 5");
            var panel = editor.Controls.OfType<ExpressionPanelControl>().Single();
            panel.ActiveCheckedButton = panel.OperandControls[0];

            var owner = editor.sourcePropertyContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == "Owner");
            // Owner is a reference and not a number, and for the comparison with 5 it is expected
            // to be shown in grey.
            Assert.Equal(Color.Gray, owner.ForeColor);
            // Clicking the greyed item anyway must leave the expression unchanged.
            owner.PerformClick();

            Assert.Equal("Price > 5", editor.ExpressionString);
        }

        [Fact]
        public void TheExpressionEditorOffersOnlyTheStandardFunctionsTheFilterLetsThrough()
        {
            // The filter passed in rejects MultyOrExpression and lets every other function type
            // through.
            var editor = (ExpressionEditorControl)_factory.CreateExpressionEditorControl(new EntityTypeContext(_equipment), standardFunctionsFilter: type => type != typeof(MultyOrExpression));
            // A Boolean return type is set before the menu is inspected.
            editor.ReturnType = ExpressionType.GetBooleanType(_equipment.Model);

            // expressionContextMenu is a private field, so it is read by reflection; each of its
            // items carries its function type as a CustomType tag.
            var menu = (ContextMenuStrip)typeof(ExpressionEditorControl).GetField("expressionContextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
            var items = menu.Items.OfType<ToolStripMenuItem>().ToList();
            // MultyAndExpression passes the filter and stays available, while the filtered-out
            // MultyOrExpression is expected to be unavailable.
            Assert.True(items.Single(item => (item.Tag as CustomType)?.Type == typeof(MultyAndExpression)).Available);
            Assert.False(items.Single(item => (item.Tag as CustomType)?.Type == typeof(MultyOrExpression)).Available);
        }
    }
}
